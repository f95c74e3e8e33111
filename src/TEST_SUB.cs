/*
 * Component that logs Awake, OnEnable, Start and OnDestroy, and offers Show and Hide coroutines
 * that log once and then wait two seconds. It traces call order alongside the TEST stage.
 */
using System.Collections;
using UnityEngine;

public class TEST_SUB : MonoBehaviour
{
    void Awake()
    {
        Debug.Log("TEST_SUB Awake");
    }

    void Start()
    {
        Debug.Log("TEST_SUB Start");
    }

    void OnEnable()
    {
        Debug.Log("TEST_SUB OnEnable");
    }

    void OnDestroy()
    {
        Debug.Log("TEST_SUB OnDestroy");
    }

    public IEnumerator Show()
    {
        DebugEx.Log("TEST_SUB Show");
        yield return new WaitForSeconds(2);
    }

    public IEnumerator Hide()
    {
        DebugEx.Log("TEST_SUB Hide");
        yield return new WaitForSeconds(2);
    }
}
