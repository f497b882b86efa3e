/*
 * Serializable, read-only pair of a scene build index and a scene name, set in the Inspector.
 */
using System;
using UnityEngine;

namespace Garletra.Utils
{
    [Serializable]
    public class Scene
    {
        [SerializeField] private int m_BuildIndex; public int BuildIndex { get { return m_BuildIndex; } }
        [SerializeField] private string m_Name; public string Name { get { return m_Name; } }
    }
}
