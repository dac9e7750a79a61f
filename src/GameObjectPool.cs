using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// all holds every instance this pool instantiated; available holds the inactive ones ready to
/// reuse.
/// </summary>
public class GameObjectPool
{
		private GameObject prefab;
		private Stack<GameObject> available;
		private ArrayList all;
		private string initializationFunction;
		private bool setActiveRecursively;
		
		public GameObjectPool (GameObject prefab, int initialCapacity, string initializationFunction, bool setActiveRecursively)
		{
				// Setup the pool
				this.prefab = prefab;
				// A zero or negative capacity falls back to default sizes; a negative one passed
				// to the collection constructors would throw.
				if (initialCapacity > 0) {
						// Allocate initial memory for pool
						this.available = new Stack<GameObject> (initialCapacity);
						this.all = new ArrayList (initialCapacity);
				} else {
						// No initial memory, just allocate some defaults
						this.available = new Stack<GameObject> ();
						this.all = new ArrayList ();
				}
				
				this.initializationFunction = initializationFunction;
				this.setActiveRecursively = setActiveRecursively;
		}
		
		public GameObject Spawn (Vector3 position, Quaternion rotation)
		{
				GameObject obj = null;
				if (available.Count == 0) {
						// No more instances available, we need to create a new one
						obj = GameObject.Instantiate (prefab, position, rotation) as GameObject;
						
						// See if we need to attach the pool as a component
						if (initializationFunction != null) {
								// Only new instances receive this message, with the pool as
								// argument; reused ones never do. DontRequireReceiver keeps a
								// missing method from raising an error.
								obj.SendMessage (initializationFunction, this,
					                         SendMessageOptions.DontRequireReceiver);
						}
						
						// Add to the all list
						all.Add (obj);
				} else {
						// Active a free object  
						obj = available.Pop ();
						
						// Set position/rotation
						Transform t = obj.transform;
						t.position = position;
						t.rotation = rotation;

						// Setup GameObject
						SetActive (obj, true);
				}

				return obj;
		}
		
		public bool Unspawn (GameObject obj)
		{
				// The Contains check makes a repeated Unspawn return false and do nothing. It is a
				// linear search of the stack.
				if (!available.Contains (obj)) {
						// Pushing onto the "stack" makes it active in the spawn function
						available.Push (obj);
						
						// Stop it processing stuff and hide it
						SetActive (obj, false);
			
						return true;
				}
			
				return false;
		}
		
		public void PrePopulate (int count)
		{
				// Create them
				GameObject[] tempArray = new GameObject[count];
				for (int i = 0; i < count; i++) {
						// Every object is spawned before any is returned, so each call yields a
						// distinct object. Free ones are reused first, so the pool grows by count
						// minus those already available.
						tempArray [i] = Spawn (Vector3.zero, Quaternion.identity);

						// Hide it
						SetActive (tempArray [i], false);
				}
				
				// Unspawn them
				for (int i = 0; i < count; i++) {
						Unspawn (tempArray [i]);
				}
		}
		
		public void UnspawnAll ()
		{
				foreach (GameObject obj in all) {
						// Inactive objects are skipped; that includes ones already in available.
						if (obj.active) {
								Unspawn (obj);
						}
				}
		}
		
		public void Clear ()
		{
				// Set all to unused
				UnspawnAll ();
				
				// Clear the list
				available.Clear ();
				all.Clear ();
		}
	
		public int GetActiveCount ()
		{
				// This assumes every entry in available is also in all.
				return this.all.Count - this.available.Count;
		}

		public int GetAvailableCount ()
		{
				return this.available.Count;
		}
	
		private void SetActive (GameObject obj, bool val)
		{
				if (setActiveRecursively) {
						obj.SetActiveRecursively (val);
				} else {
						obj.active = val;
				}
		}
}
