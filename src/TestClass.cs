/*
 * Button handler that plays the effect from go1's local position to go2's over half a second.
 */
using UnityEngine;

public class TestClass : MonoBehaviour
{
	public void playButtonClicked()
	{
		this.effect.playEffect(this.go1.transform.localPosition, this.go2.transform.localPosition, 0.5f);
	}

	public GameObject go1;

	public GameObject go2;

	public ParticleEff effect;
}
