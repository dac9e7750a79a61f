/*
 * Contract for data that refreshes itself: the Update overloads return coroutine enumerators, Beat
 * takes periodic ticks, and Expired asks for a refresh.
 */
using System;
using System.Collections;

public interface IUpdatable {

	IEnumerator Update();

	IEnumerator Update(IRequestDelegate requestDelegate);

	IEnumerator Update(DateTime updateTime);

	IEnumerator Update(DateTime updateTime, IRequestDelegate requestDelegate);

	void Beat(DateTime beatTime);

	int UpdateInterval {get;}

	bool Empty {get;}

	bool Expired {get;set;}
}
