/*
 * Parameterless void delegate in MapEditor, distinct from the global SimpleFunction used with
 * Util.
 */
using UnityEngine;

namespace MapEditor
{
    public delegate void SimpleFunction();
}
