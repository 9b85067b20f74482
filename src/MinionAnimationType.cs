/*
 * Two minion animation styles: Bounce is 0, Rotate is 1.
 */
using UnityEngine;

public enum MinionAnimationType {Bounce, Rotate}
