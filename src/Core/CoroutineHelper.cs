using System;
using System.Collections;

using UnityEngine;

namespace Belsavel.Core
{
    /// <summary>
    /// Runs a coroutine for code that is not a MonoBehaviour, on one shared hidden object.
    /// CoroutineFinished gets false when the coroutine ran to its end and true when Stop ended it.
    /// </summary>
    public class CoroutineHelper
    {
        private static CoroutineRunner _sharedRunner;

        private CoroutineRunner _runner;
        private Coroutine _coroutine;
        private bool _isRunning;

        public event Action<bool> CoroutineFinished = delegate {};

        private static CoroutineRunner SharedRunner
        {
            get
            {
                if (_sharedRunner == null)
                {
                    GameObject runnerObject = new GameObject("CoroutineHelper");
                    UnityEngine.Object.DontDestroyOnLoad(runnerObject);
                    _sharedRunner = runnerObject.AddComponent<CoroutineRunner>();
                }

                return _sharedRunner;
            }
        }

        /// <summary>
        /// Runs the routine up to its first yield before returning, as MonoBehaviour.StartCoroutine
        /// does, so a routine that never waits has already finished on return.
        /// </summary>
        public static CoroutineHelper StartCoroutine(IEnumerator routine)
        {
            CoroutineHelper helper = new CoroutineHelper();
            helper._isRunning = true;
            helper._runner = SharedRunner;
            helper._coroutine = helper._runner.StartCoroutine(helper.Run(routine));
            return helper;
        }

        /// <summary>
        /// Calls action in the next frame.
        /// </summary>
        public static void WaitOneFrame(Action action)
        {
            StartCoroutine(WaitOneFrameRoutine(action));
        }

        /// <summary>
        /// Does nothing once the coroutine has ended.
        /// </summary>
        public void Stop()
        {
            if (!_isRunning)
            {
                return;
            }

            _isRunning = false;
            if (_runner != null && _coroutine != null)
            {
                _runner.StopCoroutine(_coroutine);
            }
            CoroutineFinished(true);
        }

        private IEnumerator Run(IEnumerator routine)
        {
            yield return routine;

            _isRunning = false;
            CoroutineFinished(false);
        }

        private static IEnumerator WaitOneFrameRoutine(Action action)
        {
            yield return null;
            action();
        }

        private class CoroutineRunner : MonoBehaviour
        {
        }
    }
}
