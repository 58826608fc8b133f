/*
 * Turns UI input on or off by enabling or disabling the assigned EventSystem.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RuleTheWorldUIControl : MonoBehaviour
{
    /// <summary>
    /// Both methods dereference this field, so it must be assigned first.
    /// </summary>
    public EventSystem eventSystem = null;
    
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void EventSystemOn()
    {
        eventSystem.enabled = true;
    }

    public void EventSystemOff()
    {
        eventSystem.enabled = false;
    }
}
