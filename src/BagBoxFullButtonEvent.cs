/*
 * Sends a button click to one of three MainMenu actions, picked by the m_ButtonType string. The
 * MainMenu is found among the parents on first use and then cached.
 */
using UnityEngine;

public class BagBoxFullButtonEvent : MonoBehaviour {
	
	public string m_ButtonType;
	
	MainMenu	mainMenu;
	
	
	
	private void OnSafeClick()
	{
		if( m_ButtonType.Equals( "BagBoxLager" ) )
		{
			// The parent lookup runs only when the cache is empty. A type other than the three
			// strings does nothing.
			if( mainMenu == null )
			{
				mainMenu = NGUITools.FindInParents<MainMenu>( gameObject );
			}
			mainMenu.BagBoxFullToLarger();
		}
		else if( m_ButtonType.Equals( "Stronger" ) )
		{
			if( mainMenu == null )
			{
				mainMenu = NGUITools.FindInParents<MainMenu>( gameObject );
			}
			mainMenu.BagBoxFullToStronger();
		}
		else if( m_ButtonType.Equals( "Sell" ) )
		{
			if( mainMenu == null )
			{
				mainMenu = NGUITools.FindInParents<MainMenu>( gameObject );
			}
			mainMenu.BagBoxFullToSell();
		}
	}
	
}
