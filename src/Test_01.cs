/*
 * An empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;

public class Test_01 : MonoBehaviour
{
}
