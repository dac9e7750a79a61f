/*
 * Holds a list of Item entries as a DataTable. The table counts as empty with no items, and NewNum
 * recounts the Newer items on every read.
 */
using System.Collections.Generic;

public class ListDataTable : DataTable {

	protected List<Item> items = new List<Item>();

    private int newNum;

	public ListDataTable()
	{

	}

    public virtual IList<Item> Items { 
		get {
			return items;
		}
	}

	public override bool Empty {
		get {
			return items.Count == 0;
		}
	}
	
	public int NewNum {

		get {

			int newNum = 0;
			foreach(Item item in items) {
				if(item.Newer) newNum++;
			}

			return newNum;
		}
	}
}
