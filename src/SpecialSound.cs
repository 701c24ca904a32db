/*
 * Each time the object is enabled, it waits time seconds and then deactivates itself, so it can be
 * enabled again later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialSound : MonoBehaviour {

    public float time;
    private void OnEnable()
    {
        StartCoroutine(SwitchOffAfterTime());
    }

    IEnumerator SwitchOffAfterTime()
    {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
    }
}
