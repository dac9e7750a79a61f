/// <summary>
/// Monster shape codes, numbered one to six.
/// </summary>
public enum MonsterShape {
	One=1,
	Two=2,
	Three=3,
	Four=4,
	Five=5,
	Six=6
}
