/*
 * Vertex effect that spreads UI Text characters apart by spacing. ModifyVertices walks the Text's
 * quads, four vertices per character, and moves each character right by spacing × fontSize / 100
 * for each position on its line. It then moves the whole line back by a share of its extra width
 * chosen by the alignment, so left, centered and right text keeps its anchor. The spacing setter
 * marks the vertices dirty so a change is redrawn.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.UI
{
	[AddComponentMenu("UI/Effects/Letter Spacing", 14)]
	public class LetterSpacing : BaseVertexEffect
	{
		[SerializeField]
		private float m_spacing = 0;
		
		protected LetterSpacing(){}
		
		public float spacing
		{
			get { return m_spacing; }
			set
			{
				// Leaves early on an unchanged value so the graphic is not rebuilt for nothing.
				if (m_spacing == value)
					return;
				m_spacing = value;
				if (graphic != null)
					graphic.SetVerticesDirty();
			}
		}
		
		
		public override void ModifyVertices(List<UIVertex> verts)
		{
			if(!IsActive())
				return;
			
			Text textComponent = GetComponent<Text>();
			
			if(textComponent == null)
			{
				Debug.LogWarning("LetterSpacing: Missing Text component on: " + gameObject.name);
				return;
			}
			
			string[] lines = textComponent.text.Split('\n');
			
			Vector3 letterOffset;
			// Per-character offset: spacing 10 at font size 30 gives 3 units.
			float alignmentFactor = spacing * textComponent.fontSize / 100;
			
			float sizeOffset = 0; // text length fix
			
			int characterCount = 0;
			switch(textComponent.alignment){
			case (TextAnchor.UpperLeft):
			case (TextAnchor.MiddleLeft):
			case (TextAnchor.LowerLeft):
				sizeOffset = 0; // Left align: add to the right
				break;
				
			case (TextAnchor.UpperCenter):
			case (TextAnchor.MiddleCenter):
			case (TextAnchor.LowerCenter):
				sizeOffset = 0.5f; // Center align: add both sides
				break;
				
			case (TextAnchor.UpperRight):
			case (TextAnchor.MiddleRight):
			case (TextAnchor.LowerRight):
				sizeOffset = 1; // Right align: add to the left
				break;
			}
			
			for(int i = 0; i < lines.Length; i++)
			{
				string line = lines[i];
				// A 5-character centered line with factor 3 gives lineOffset = 4 × 3 × 0.5 = 6, so
				// the characters move by −6, −3, 0, 3 and 6.
				float lineOffset = (line.Length-1) * alignmentFactor * sizeOffset;
				for(int j = 0; j < line.Length; j++)
				{
					int index1 = (characterCount * 4) + 0;
					int index2 = (characterCount * 4) + 1;
					int index3 = (characterCount * 4) + 2;
					int index4 = (characterCount * 4) + 3;
					
					// Stops when the text has more characters than there are quads in verts.
					if (index4 > verts.Count-1)
						return;
					
					UIVertex v1 = verts[index1];
					UIVertex v2 = verts[index2];
					UIVertex v3 = verts[index3];
					UIVertex v4 = verts[index4];
					
					letterOffset = Vector3.right * ((alignmentFactor * j)-lineOffset);
					
					v1.position += letterOffset;
					v2.position += letterOffset;
					v3.position += letterOffset;
					v4.position += letterOffset;
					
					verts[index1] = v1;
					verts[index2] = v2;
					verts[index3] = v3;
					verts[index4] = v4;
					
					characterCount++;
				}
				// Moves past one extra quad per line, matching the quad of the newline that Split
				// removed.
				characterCount++;
			}
		}
	}
}
