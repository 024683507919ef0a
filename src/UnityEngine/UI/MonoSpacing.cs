using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{

    /// <summary>
    /// Shifts each character quad right by spacing * fontSize / 100 times its index within its
    /// line, then shifts the line back by the alignment's share of its growth. Example: spacing 10
    /// and fontSize 40 give 4 units per step, so on a left-aligned line the third character moves
    /// 8 units.
    /// </summary>
    [AddComponentMenu("UI/Effects/Mono Spacing", 14)]
    public class MonoSpacing : BaseVertexEffect
    {
        [SerializeField]
        private float m_spacing = 0f;

        protected MonoSpacing()
        { }

        public float spacing
        {
            get { return m_spacing; }
            set
            {
                // Setting the same value does nothing, so the mesh is not rebuilt for no change.
                if (m_spacing == value)
                    return;
                m_spacing = value;

                // Marking the vertices dirty makes ModifyVertices run again with the new spacing.
                if (graphic != null)
                    graphic.SetVerticesDirty();
            }
        }

        public override void ModifyVertices(List<UIVertex> verts)
        {
            // While inactive, the vertices stay as the Text built them.
            if (!IsActive())
                return;

            var text = GetComponent<Text>();
            if (text == null)
            {
                Debug.LogWarning("MonoSpacing: Missing Text component on: " + gameObject.name);
                return;
            }

            // Splitting on newlines makes the offset start again at zero on each line.
            var strArr = text.text.Split('\n');

            Vector3 currentChar;
            var unitSpacing = (spacing * text.fontSize) / 100f;
            float textPaddingX = 0;
            int totalVertIndex = 0; // index in verts[] array
            switch (text.alignment)
            {
                case TextAnchor.LowerLeft:
                case TextAnchor.MiddleLeft:
                case TextAnchor.UpperLeft:
                    textPaddingX = 0;
                    break;

                case TextAnchor.LowerCenter:
                case TextAnchor.MiddleCenter:
                case TextAnchor.UpperCenter:
                    textPaddingX = 0.5f;
                    break;

                case TextAnchor.LowerRight:
                case TextAnchor.MiddleRight:
                case TextAnchor.UpperRight:
                    textPaddingX = 1f;
                    break;
            }
            for (var i = 0; i < strArr.Length; i++)
            {
                var substr = strArr[i];

                for (var charIndex = 0; charIndex < substr.Length; charIndex++)
                {
                    // Each visible character owns four consecutive vertices, and its quad index is
                    // counted across all lines.
                    var quadVertTopLeftIndex = totalVertIndex * 4; // quad: 4 verts
                    var quadVertTopRightIndex = totalVertIndex * 4 + 1;
                    var quadVertBottomLeftIndex = totalVertIndex * 4 + 2;
                    var quadVertBottomRightIndex = totalVertIndex * 4 + 3;

                    if (quadVertBottomRightIndex > verts.Count - 1){
                        return; // fewer verts than characters
                    }


                    // update (copy) verts
                    var vert1 = verts[quadVertTopLeftIndex];
                    var vert2 = verts[quadVertTopRightIndex];
                    var vert3 = verts[quadVertBottomLeftIndex];
                    var vert4 = verts[quadVertBottomRightIndex];

                    // The offset grows with the index, so the first character of a left-aligned
                    // line never moves.
                    currentChar = Vector3.right * (unitSpacing * charIndex - unitSpacing * (substr.Length - 1) * textPaddingX);
                    vert1.position += currentChar;
                    vert2.position += currentChar;
                    vert3.position += currentChar;
                    vert4.position += currentChar;

                    // write back
                    verts[quadVertTopLeftIndex] = vert1;
                    verts[quadVertTopRightIndex] = vert2;
                    verts[quadVertBottomLeftIndex] = vert3;
                    verts[quadVertBottomRightIndex] = vert4;

                    totalVertIndex++;
                }

                totalVertIndex++; // skipping newlines
            }
        }
    }
}
