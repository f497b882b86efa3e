using UnityEngine;

namespace Garletra.Utils
{
    /// <summary>
    /// A simple attribute class for storing the multiple enum flags attribute.
    /// </summary>
    public class EnumFlagsAttribute : PropertyAttribute
    {
    }
}
