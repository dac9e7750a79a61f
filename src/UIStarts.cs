/*
 * Draws a centred row of star sprites, one per unit of a MonsterRare's integer value. Setting Rare
 * destroys the previous stars and rebuilds the row from startAtlas and spriteName, so both must be
 * set beforehand.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class UIStarts : MonoBehaviour {
	
	public MonsterRare Rare
    {
        get { return rare;}
        set
        {
            rare = value;

            foreach (UISprite star in startsList)
            {
                // DestroyImmediate removes the old stars before the new ones are added in the same
                // call.
                DestroyImmediate(star.gameObject);
            }
            startsList.Clear();

            float space = 30;
            int count = (int)rare;
            // Centres the row on the local origin. For example, 3 stars spaced 30 apart start at
            // -30, giving x positions -30, 0 and 30.
            float startx = - space*(count-1)/2.0f;
            Vector3 startPosition = new Vector3(startx, 0, 0);
            for (int i = 0 ; i < count; ++i)
            {
                UISprite star = NGUITools.AddSprite(gameObject, startAtlas, spriteName);
                if (null != star)
                {
                    star.transform.localPosition = startPosition + new Vector3(space*i, 0, 0);
                    star.MakePixelPerfect();

                    startsList.Add(star);
                }
            }
        }
    }

	MonsterRare rare;

    public UIAtlas startAtlas;
    public string spriteName = "start";
    IList<UISprite> startsList = new List<UISprite>();

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
