/*
 * Restarts the Highlighter on this object whenever the Spine animation on the referenced crops
 * object changes. Update polls the animation name. If the highlighter is enabled, it is disabled
 * and then re-enabled 0.1 s later by a coroutine.
 */
using System;
using System.Collections;
using HighlightingSystem;
using Spine.Unity;
using UnityEngine;

public class HighlighterSet : MonoBehaviour
{

    private GameObject crops;
    private string aniName="";      
    void Start()
    {
    }

    private void Awake()
    {
        ReferenceCollector rc = GetComponent<ReferenceCollector>();
        crops = rc.Get<GameObject>("crops");
    }
    void Update()
    {
        SkeletonAnimation spine = crops.GetComponent<SkeletonAnimation>();
        if (spine != null)
        {
            string name = spine.AnimationName;
            // aniName starts empty, so the first poll that finds a named animation also counts as
            // a change.
            if (aniName != name)
            {
                aniName = name;
                if (gameObject.GetComponent<Highlighter>().enabled)
                {
                    gameObject.GetComponent<Highlighter>().enabled = false;
                    AddComp();
                }
            }
        }

    }

    /// <summary>
    /// Generic helper that waits the given seconds and then runs the action. It only runs when
    /// passed to StartCoroutine.
    /// </summary>
    public static IEnumerator DelayToInvokeDo(Action action, float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        action();
    }
    
    void AddComp() 
    {
        StartCoroutine(DelayToInvokeDo(()=> {
            gameObject.GetComponent<Highlighter>().enabled = true;
        },0.1f));
    }
    void LateUpdate()
    {
    }
}
