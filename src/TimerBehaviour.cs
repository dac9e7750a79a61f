/*
 * Unity component that drives LoginUser's beat from the frame loop about once a second. It also
 * offers coroutines that refresh the friends, aid and message tables, or the first expired
 * IUpdatable registered with Heart.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TimerBehaviour : MonoBehaviour {

    float elapsedTime = 0;

    void Start() {
        Debug.Log(this + "Start/////////////////////////");
        LoginUser loginUser = LoginUser.Instance;
        if (loginUser.FriendsTable.Empty) {
        }

        if (loginUser.AidTable.Empty) {
        }

        if (loginUser.MessageTable.Empty) {
        }
    }

    System.Collections.IEnumerator UpdateFriendsTable() {
        DateTime time = DateTime.Now;
        LoginUser loginUser = LoginUser.Instance;
        return loginUser.FriendsTable.Update(time);
    }

    System.Collections.IEnumerator UpdateAidsTable() {
        DateTime time = DateTime.Now;
        LoginUser loginUser = LoginUser.Instance;
        return loginUser.AidTable.Update(time);
    }

    System.Collections.IEnumerator UpdateMessageTable() {
        DateTime time = DateTime.Now;
        LoginUser loginUser = LoginUser.Instance;
        return loginUser.MessageTable.Update(time);
    }

    void Update() {
        elapsedTime += Time.deltaTime;
        if (elapsedTime > 1) {
            // The timer is reset to 0 rather than reduced by 1, so any overshoot is dropped: with
            // 0.3 s frames the beats fall at 1.2 s and then 2.4 s.
            elapsedTime = 0;

            StartCoroutine("Beat");
        }
    }

    /// <summary>
    /// Beat has no yield, so it is not an iterator; its body runs in full when StartCoroutine
    /// invokes it.
    /// </summary>
    System.Collections.IEnumerator Beat() {
        DateTime beatTime = DateTime.Now;
        LoginUser.Instance.Beat(beatTime);
        return null;
    }

    System.Collections.IEnumerator CoroutineUpdate() {

        Heart heart = Heart.Instance;
        DateTime updateTime = heart.Now;
        List<IUpdatable> updatables = Heart.Instance.Updatables;
        for (int i = 0, j = updatables.Count; i < j; i++) {
            IUpdatable updatable = updatables[i];
            if (updatable.Expired) {
                // The method returns on the first expired entry, so at most one entry refreshes
                // per call.
                return updatable.Update(updateTime);
            }
        }

        return null;
    }
}
