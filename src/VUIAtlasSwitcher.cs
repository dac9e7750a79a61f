/*
 * Swaps a reference UI atlas and its fonts for the replacement set that suits the screen, and sets
 * the UIRoot's manual height to match. Each frame, Update first picks a replacement and reloads
 * the atlas and fonts only when that choice changes. It then derives the height from the chosen
 * atlas's pixel size.
 */
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(UIRoot))]
public class VUIAtlasSwitcher : MonoBehaviour
{
	
	public UIAtlas ReferenceAtlas ;
	
	public UIFont[] ReferenceFonts ;
	
	public Replacement[] Replacements = new Replacement[0] ;
	
	public bool PixelPerfect = true ;
		
		
	private Replacement CurrentReplacement ;
		
		
	[System.Serializable]
	public class Replacement
	{
		public float MinScreenHeight ;
		
		public string ReplacementAtlasResourceName ;
		
		[HideInInspector]
		public UIAtlas ReplacementAtlas ;
		
		public UIFont[] ReplacementFonts = new UIFont[0] ;
	}
	
	private UIRoot _Root ;
	private UIRoot Root
	{
		get { if( _Root == null ) { _Root = gameObject.GetComponent<UIRoot>() ; } ; return _Root ; }
	}
	
	public void Update()
	{
		UpdateReplacement() ;
		
		Root.automatic = false ;
		
		float height = Screen.height ;
		
		if( CurrentReplacement != null )
		{
			// Pixel-perfect mode scales the real screen height, e.g. 1536 × 0.5 = 768; otherwise
			// the height is fixed by the entry's MinScreenHeight.
			if( PixelPerfect )
				height *= CurrentReplacement.ReplacementAtlas.pixelSize ;
			else
				height = CurrentReplacement.MinScreenHeight * CurrentReplacement.ReplacementAtlas.pixelSize ;
		}
		
		Root.manualHeight = (int)height ;
	}
	
	private void UpdateReplacement()
	{
		Replacement nextReplacement = null ;
		
		// The shorter side is used so that portrait and landscape choose alike.
		int currentSize = Mathf.Min( Screen.height , Screen.width ) ;
		
		// iterate through available replacements in reverse for the max height - e.g. get the biggest replacement that the screen can use.
		foreach( Replacement replacement in this.Replacements.Reverse() )
		{
			// Reverse order gives the largest qualifying entry only if Replacements is sorted by
			// ascending MinScreenHeight. The test is strict, so with limits 320, 640 and 1280, a
			// 640-high screen gets 320.
			if( currentSize > replacement.MinScreenHeight )
			{
				nextReplacement = replacement ;
				break ;
			}
		}
		
		// if we still didnt find a replacement, fallback to using the smallest available
		if( nextReplacement == null && Replacements.Length > 0 )
		{
			nextReplacement = Replacements[0] ;
		}
		
		if( nextReplacement == null )
		{
			Debug.LogWarning( "No replacement atlases specified in VUIAtlasSwitcher" ) ;
			return ;
		}
		
		if( nextReplacement != CurrentReplacement )
		{
			// load the replacement atlas for the current replacement
			UIAtlas atlas = Resources.Load( nextReplacement.ReplacementAtlasResourceName , typeof( UIAtlas ) ) as UIAtlas ;
			
			nextReplacement.ReplacementAtlas = atlas ;
			
			if( atlas != null )
			{
				ReferenceAtlas.replacement = atlas ;
			}
			else
			{
				Debug.LogWarning( "Could not find replacement atlas resource '" + nextReplacement.ReplacementAtlasResourceName + "'" ) ;
			}
			
			if( nextReplacement.ReplacementFonts.Length != ReferenceFonts.Length )
			{
				Debug.LogWarning( string.Format( "Incorrect number of replacement fonts, got {0}, expected {1}" , nextReplacement.ReplacementFonts.Length , ReferenceFonts.Length ) ) ;
				// Returning here leaves CurrentReplacement unchanged, so the load and this check
				// repeat on the next frame.
				return ;
			}
			
			for( int i = 0 ; i < ReferenceFonts.Length ; i ++ )
			{
				ReferenceFonts[i].replacement = nextReplacement.ReplacementFonts[i] ;
			}
			
			CurrentReplacement = nextReplacement ;
		}
	}
}
