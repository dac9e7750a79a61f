/*
 * An empty MonoBehaviour that HWAnimationMoveBeautiful derives from.
 */
using UnityEngine;

public class HWAnimationMoveBase :MonoBehaviour
{

}
