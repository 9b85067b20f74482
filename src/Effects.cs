/*
 * Empty scene-wide singleton component with no fields or behaviour.
 */
using UnityEngine;

public class Effects : SingletonBehaviour<Effects>
{
	
}
