/*
 * Test stage that logs its Unity lifecycle callbacks and each stage hook, to show the order in
 * which the stage system calls them. ShowStage and HideStage each wait two seconds between their
 * start and end logs, so the caller's wait on them shows up in the log.
 */
using System.Collections;
using UnityEngine;
using Engine.Stage;

public class TEST : BaseStage
{
    TEST_SUB script;

    void Awake()
    {
        Debug.Log("TEST Awake");
    }

    void Start()
    {
    }

    void OnEnable()
    {
    }

    public void Remove()
    {
        // Find returns null when no active object is named SUB, and the call then throws before
        // this object is destroyed.
        Destroy(GameObject.Find("SUB").gameObject);
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        Debug.Log("TEST OnDestroy");
    }

    public override void AwakeStage()
    {
        Debug.Log("TEST AwakeStage");
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        Debug.Log("TEST ShowStage start");
        yield return new WaitForSeconds(2);
        Debug.Log("TEST ShowStage end");
    }

    public override void EndStage()
    {
        Debug.Log("TEST EndStage");
    }

    public override IEnumerator HideStage()
    {

        Debug.Log("TEST HideStage start");
        yield return new WaitForSeconds(2);
        Debug.Log("TEST HideStage end");
    }
}
