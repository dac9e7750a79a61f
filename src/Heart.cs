/*
 * Runs a process-wide beat every second. The single instance starts a System.Timers.Timer whose
 * handler counts beats, records the time and calls Beat on each registered IUpdatable. These calls
 * run on a thread-pool thread, not on Unity's main thread.
 */
using UnityEngine;
using System;
using System.Timers;
using System.Collections.Generic;

public class Heart {

	int count;

	Timer timer;

	DateTime now;

	List<IUpdatable> updatables = new List<IUpdatable>();
	
	private Heart() { //constructor
		
		timer = new Timer();
		timer.Elapsed += new ElapsedEventHandler(Beat);
		timer.Interval = 1000 * 1;
		timer.Enabled = true; 
	}
	
	private static Heart instance = new Heart();

	public void AddUpdatable(IUpdatable updatable) {
		lock (updatables) {
			updatables.Add (updatable);
		}
	}

	public List<IUpdatable> Updatables {
		get{
			return updatables;
		}
	}
	
	public int Count {
		get{
			return count;
		}
	}

	public DateTime Now {
		get {
			return now;
		}
	}
	
	public static Heart Instance {
		get{
			return instance;
		}
	}

	private void Beat(object source, ElapsedEventArgs e) {

		count++;
		now = DateTime.Now;
		IUpdatable[] snapshot;
		// The list is copied under the lock so that AddUpdatable on another thread cannot change
		// it mid-loop.
		lock (updatables) {
			snapshot = updatables.ToArray();
		}
		for(int i=0, j=snapshot.Length; i<j; i++) {
			IUpdatable u = snapshot[i];
			u.Beat (now);
		}
	}
}
