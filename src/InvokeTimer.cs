/*
 * Runs a stored callback once after a delay, passing it this timer's GameObject; calling Set again
 * replaces both the callback and any pending call.
 */
using UnityEngine;
using System;

public class InvokeTimer : MonoBehaviour
{
    private Action<GameObject> function;

    public void Set(Action<GameObject> function, float time)
    {
        this.function = function;
        CancelInvoke("CallFunction");
        Invoke("CallFunction", time);
    }

    public void Cancel()
    {
        CancelInvoke("CallFunction");
    }

    private void CallFunction()
    {
        function(this.gameObject);
    }

}
