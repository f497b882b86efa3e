/*
 * Snaps a horizontal ScrollRect so that one child of its content lines up with a marker. On enable
 * and on each drag step, the x offset of every child from m_CenterPosition is measured, the
 * nearest child is recorded, and OnNewCentered fires when it changes. When a drag ends, a
 * coroutine slides the content onto that child over 0.2 seconds; a new drag stops the slide.
 * ForceCenter jumps there at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems; //For drag handling
using System.Collections;
using System.Collections.Generic;

namespace Garletra.UI
{
    public class CenterOnChild : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        private RectTransform m_Content;
        [SerializeField] private RectTransform m_CenterPosition;

        private List<RectTransform> m_AllChildren = new List<RectTransform>();
        /// <summary>
        /// Indexed like m_AllChildren; a value is positive when the child sits left of the marker,
        /// so adding it to the content's x moves the child onto the marker.
        /// </summary>
        private float[] m_DistanceFromCenter;
        /// <summary>
        /// Index into m_AllChildren, or -1 when the content has no children.
        /// </summary>
        private int m_ObjectCentered;
        private Coroutine m_CenterCoroutine;
        private bool m_ForcedCenter;

        public System.Action<RectTransform> OnNewCentered;

        AnimationCurve curve = AnimationCurve.EaseInOut(0, 1, 1, 1);

        #region Unity Methods

        private void Awake()
        {
            m_Content = GetComponent<ScrollRect>().content;
            // Inertia is off so the content does not keep drifting after release while the
            // centering coroutine moves it.
            GetComponent<ScrollRect>().inertia = false;

            GetChildren();

            // The list and this array are built once, so children added or removed after Awake are
            // not tracked.
            m_DistanceFromCenter = new float[m_AllChildren.Count];
        }

        private void OnEnable()
        {
            for (int i = 0; i < m_AllChildren.Count; ++i)
            {
                m_DistanceFromCenter[i] = m_CenterPosition.transform.position.x - m_AllChildren[i].transform.position.x;
            }

            m_ObjectCentered = GetClosestToCenter();
            if (m_ObjectCentered >= 0) OnNewCentered?.Invoke(m_AllChildren[m_ObjectCentered]);
        }

        #endregion



        #region Public Methods

        public void ForceCenter(RectTransform child)
        {
            var distance = m_CenterPosition.transform.position.x - child.transform.position.x;
            var scroll = GetComponent<ScrollRect>();

            scroll.content.position += new Vector3(distance, 0, 0);

            // Finds the child's sibling index; m_ObjectCentered stays unchanged when child is not
            // a direct child of the content.
            for (int i = 0; i < scroll.content.childCount; ++i)
                if (scroll.content.GetChild(i).GetComponent<RectTransform>() == child)
                {
                    m_ObjectCentered = i;
                    break;
                }

            OnNewCentered?.Invoke(child);
        }

        #endregion

        #region Private Methods



        private void GetChildren()
        {
            m_AllChildren.Clear();
            for (int i = 0; i < m_Content.childCount; ++i)
            {
                m_AllChildren.Add(m_Content.GetChild(i).GetComponent<RectTransform>());
            }
        }

        #region IDragHandler Methods

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (m_CenterCoroutine != null)
                StopCoroutine(m_CenterCoroutine);
        }

        public void OnDrag(PointerEventData eventData)
        {
            for (int i = 0; i < m_AllChildren.Count; ++i)
            {
                m_DistanceFromCenter[i] = m_CenterPosition.transform.position.x - m_AllChildren[i].transform.position.x;
            }

            int closest = GetClosestToCenter();

            if (closest != m_ObjectCentered)
            {
                m_ObjectCentered = closest;
                OnNewCentered?.Invoke(m_AllChildren[m_ObjectCentered]);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            m_CenterCoroutine = StartCoroutine(CenterChild());
        }

        #endregion

        #region Coroutines

        private IEnumerator CenterChild()
        {
            var lerpFrom = m_Content.position;
            // Uses the offset measured at the last drag step: a child at x 130 with the marker at
            // 100 gives -30, so the content slides 30 units left.
            var lerpTo = lerpFrom + new Vector3(m_DistanceFromCenter[m_ObjectCentered], 0);

            float counter = 0;
            float duration = 0.2f;

            while (counter < duration)
            {
                counter += Time.deltaTime;
                // counter can pass duration on the last frame, but Vector3.Lerp clamps t to 1, so
                // the content ends exactly on lerpTo.
                m_Content.position = Vector3.Lerp(lerpFrom, lerpTo, counter / duration);
                yield return null;
            }

            m_CenterCoroutine = null;
        }

        #endregion

        private int GetClosestToCenter()
        {
            var nearestValue = -1;
            var nearestDistance = Mathf.Infinity;
            for (var i = 0; i < m_DistanceFromCenter.Length; ++i)
            {
                if (Mathf.Abs(m_DistanceFromCenter[i]) < nearestDistance)
                {
                    nearestDistance = Mathf.Abs(m_DistanceFromCenter[i]);
                    nearestValue = i;
                }
            }

            return nearestValue;
        }

        #endregion
    }
}
