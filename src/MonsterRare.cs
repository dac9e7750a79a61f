/// <summary>
/// Monster rarity from One to Eight, with Unknow as 0.
/// </summary>
public enum MonsterRare
{
	Unknow = 0,

	One = 1,

	Two = 2,

	Three = 3,

	Four = 4,

	Five = 5,

	Six = 6,

	Seven = 7,

	Eight = 8
}
