/*
 * Holds a title, help text and message type for display, plus a context-menu command that clears
 * Locked.
 */
using UnityEngine;

public class CFX_InspectorHelp : MonoBehaviour
{
	[ContextMenu("Unlock editing")]
	private void Unlock()
	{
		this.Locked = false;
	}

	public bool Locked;

	public string Title;

	public string HelpText;

	public int MsgType;
}
