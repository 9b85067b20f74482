/*
 * Delays showing or hiding a GameObject passed in from a UI click, using Invoke with one pending
 * target per direction: showing waits 1 s, then enables it and fires "Open" on its Animator if it
 * has one; hiding waits 0.5 s.
 */
using UnityEngine;

public class DeactivateGOWithDelay : SingletonBehaviour<DeactivateGOWithDelay> {

    private GameObject _goToActivate;
    private GameObject _goToDeactivate;

    public void OnClick_Activate(GameObject go)
    {
        _goToActivate = go;
        Invoke("Activate", 1f);
    }

    private void Activate()
    {
        if (_goToActivate != null)
        {
            _goToActivate.SetActive(true);

            if (_goToActivate.GetComponent<Animator>() != null)
            {
                _goToActivate.GetComponent<Animator>().SetTrigger("Open");
            }
        }
    }

    public void OnClick_Deactivate(GameObject go)
    {
        // A different object that is still pending is hidden at once before the field is
        // overwritten.
        if (_goToDeactivate != null && _goToDeactivate.GetInstanceID() != go.GetInstanceID())
        {
            _goToDeactivate.SetActive(false);
        }

        _goToDeactivate = go;

        Invoke("Deactivate", 0.5f);
    }

    private void Deactivate()
    {
        _goToDeactivate.SetActive(false);
    }


}
