/*
 * Coroutine helper that yields null once per count, waiting that many frames. A count of zero or
 * less ends at once.
 */
using UnityEngine;
using System.Collections;

public static class WaitFor
{ 
    public static IEnumerator Frames(int frameCount)
    { 
        while (frameCount > 0)
        {
            frameCount--; 
        	yield return null; 
        }
    }
}
