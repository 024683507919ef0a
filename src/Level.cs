/*
 * Holds a level's name, cell grid, width and height, settable only within this class.
 */
using UnityEngine;

public class Level {

	public string Name {get; private set;}
	public int[,] Objects {get; private set;}
	public int Width {get; private set;}
	public int Height {get; private set;}

	public Level () {
	
	}

}
