/*
 * Defines a component that holds no data and does nothing.
 */
using UnityEngine;

public class StatUpgrade : MonoBehaviour {
}
