// Stand-in for the tk2d plug-in's sprite collection asset, the one tk2d type the game names
// (tk2dRuntime.ISpriteCollectionForceBuild). Nothing in the game builds sprite collections.
public class tk2dSpriteCollectionData : UnityEngine.Object
{
}
