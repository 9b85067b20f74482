/*
 * Effect object that destroys its own GameObject when RemoveEffect is called.
 */
using UnityEngine;

public class Fusion : MonoBehaviour
{
	public void RemoveEffect()
	{
		Destroy(this.gameObject);
	}
}
