/*
 * Wraps the left and right shift animations of the icon row. The start methods raise "isLeft" or
 * "isRight" on the Animator. The matching end methods clear that bool, record the direction in
 * Result and raise OnFinished with it. OnEndShift instead toggles the GameObject off and on and
 * raises both directions without updating Result.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Dalmeria.Arrow.Menu.Teaming
{
    public class MenuTeamingShifter : MonoBehaviour
    {
        [SerializeField]
        private OnFinishedEvent m_on_finished = new OnFinishedEvent();

        /// <summary>
        /// NUM stays in Result until an end method first records LEFT or RIGHT.
        /// </summary>
        [SerializeField]
        private ResultType m_result = ResultType.NUM;

        public OnFinishedEvent OnFinished
        {
            get { return m_on_finished; }
            set { m_on_finished = value; }
        }

        public ResultType Result
        {
            get { return m_result; }
            private set { m_result = value; }
        }


        [Serializable]
        public class OnFinishedEvent : UnityEvent<ResultType>
        {

        }

        public enum ResultType
        {
            LEFT = 0,
            RIGHT,
            NUM,
        }

        public void OnStartLeftShift()
        {
            gameObject.GetComponent<Animator>().SetBool("isLeft", true);
        }

        public void OnEndLeftShift()
        {
            gameObject.GetComponent<Animator>().SetBool("isLeft", false);
            Result = ResultType.LEFT;
            OnFinished.Invoke(Result);
        }
        public void OnStartRightShift()
        {
            gameObject.GetComponent<Animator>().SetBool("isRight", true);
        }

        public void OnEndRightShift()
        {
            gameObject.GetComponent<Animator>().SetBool("isRight", false);
            Result = ResultType.RIGHT;
            OnFinished.Invoke(Result);
        }

        public void OnEndShift()
        {
            // The Animator lives on this same GameObject, so this deactivates and reactivates the
            // object itself, running OnDisable and OnEnable on its components.
            gameObject.GetComponent<Animator>().transform.gameObject.SetActive(false);
            gameObject.GetComponent<Animator>().transform.gameObject.SetActive(true);
            // Listeners get RIGHT followed by LEFT, so a handler listening for either direction
            // runs, in that order.
            OnFinished.Invoke(ResultType.RIGHT);
            OnFinished.Invoke(ResultType.LEFT);
        }
    }
}
