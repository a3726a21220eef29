/*
 * Drives another iterator step by step and yields each value it produces. It calls the finish
 * delegate once, when the inner iterator ends, yields a CoroutineResult, or throws.
 */
using UnityEngine;
using System.Collections;

public class CoroutineWrapper<T>
{
    public class CoroutineResult
    {
        public T result;
        public string strErrMsg;
    }

    public delegate void CoroutineFinProc(CoroutineResult retObj);

    public static IEnumerator wrapperCoroutine(IEnumerator co, CoroutineFinProc finishDelegate)
    {
        while (true) 
        {
            object ret = null;
            try
            {
                if (!co.MoveNext())
                {
                    if (finishDelegate != null)
                    {
                        // On normal completion the delegate gets an empty result, with result at
                        // default(T) and strErrMsg null.
                        CoroutineResult cret = new CoroutineResult();
                        finishDelegate(cret);
                    }
                    break;
                }
                else
                {
                    ret = co.Current;
                    // This is an exact type check. Only the CoroutineResult of this same T
                    // matches, and it ends the wrapper without being yielded onward.
                    if(ret != null && ret.GetType() == typeof(CoroutineResult) )
                    {
                        CoroutineResult cret = ret as CoroutineResult;
                        if (finishDelegate != null)
                        {
                            finishDelegate(cret);
                        }
                        break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // The exception is always logged, and reported when there is a finishDelegate.
                Debug.LogError("Coroutine Exceprion:" + ex);
                if (finishDelegate != null)
                {
                    CoroutineResult cret = new CoroutineResult();
                    cret.strErrMsg = ex.Message;
                    finishDelegate(cret);
                }
                break;
            }
            // The yield sits outside the try because C# does not allow yield return inside a try
            // block that has a catch clause.
            yield return ret;
        }
    }
}
