/*
 * Start and Update are both empty, so this component adds no behaviour.
 */
using UnityEngine;

public class UIRegisterStepTwo : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
