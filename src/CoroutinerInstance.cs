/*
 * Runs iterators as coroutines on this component. ProcessWork starts an outer coroutine that
 * starts the given iterator and waits on it, and StopWork stops a coroutine by its iterator.
 */
using UnityEngine;
using System.Collections;

public class CoroutinerInstance : MonoBehaviour
{
    public CoroutinerInstance()
    {
        
    }

    public Coroutine ProcessWork(IEnumerator iterationResult)
    {
		return  StartCoroutine( DestroyWhenComplete(iterationResult) );
    }

    public IEnumerator DestroyWhenComplete(IEnumerator iterationResult)
    {
		yield return StartCoroutine(iterationResult);
	}

	public void StopWork(IEnumerator iterationResult)
	{
		StopCoroutine (iterationResult);
	}

    void OnDestroy()
    {

    }

    void OnDisable()
    { 
        
    }
}
