/// <summary>
/// Base for list entries, with a Newer flag whose setter logs each assignment.
/// </summary>
public class Item {

	protected bool newer;

	public Item ()
	{

	}

	public bool Newer {
		set {
			newer = value;
            UnityEngine.Debug.Log(this + " " + newer);
		}
		get {
			return newer;
		}
	}
}
