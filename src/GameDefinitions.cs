/*
 * Shared constants: scene names, Resources folder paths, a local save directory and the tags the
 * collision code compares against. BoundsCollision and BurnerCollision check CUBE_TAG on each
 * colliding object.
 */
using UnityEngine;

public class GameDefinitions 
{
	public const bool CHEATS_ENABLED = true;
	public const string LAUNCH_SCENE = "Launch";
	public const string GAME_SCENE = "NeonTestScene4";
	
	public const string OBJECTS_LOCATION = "Objects";
	public const string OBJECTS_COMPONENTS_LOCATION = "Components/";
	public const string CUBES_LOCATION = "Cubes";
	public const string LEVELS_LOCATION = "Levels";
	public const string MUSIC_LOCATION = "Audio/Music/";
	public const string SAVE_LOAD_DIRECTORY = @"F:/Documents/Development/Unity/Projects/Cube Rush/Assets/Resources/Levels";

	public const string DEFAULT_IMAGE = "Sprites/Worlds/missing";
	
	public const string CUBE_TAG = "Cube";
	public const string OBJECT_CHILD_TAG = "ObjectChild";
	public const string SELECTOR_TAG = "Selector";
}
