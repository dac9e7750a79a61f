/*
 * Holds the info panel sprite and labels that HWHero fills and fades.
 */
using UnityEngine;

public class HWHeroInfo : MonoBehaviour {
    public UISprite bg;
    public UILabel name;
    public UILabel nature;
    public UILabel attack;
    public UILabel skill;
    public UILabel round;
}
