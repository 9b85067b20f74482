/*
 * Declares an empty component with no fields or behaviour.
 */
using Configuration;
using UnityEngine;
using UnityEngine.UI;

public class MopubTestPanel : MonoBehaviour
{
}
