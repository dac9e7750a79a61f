/*
 * Base for the data tables: sets updateInterval to 600 and passes both Update overloads straight
 * to Updatable.
 */
using System;
using System.Collections;

public class DataTable : Updatable
{
	public DataTable()
	{
		updateInterval = 600;
	}

	public override IEnumerator Update (DateTime updateTime)
	{
		return base.Update (updateTime);
	}
	
	public override IEnumerator Update (DateTime updateTime, IRequestDelegate requestDelegate)
	{
		return base.Update (updateTime, requestDelegate);
	}
}
