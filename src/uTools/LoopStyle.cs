/*
 * Loop modes, with Once as the default value zero.
 */
using UnityEngine;

namespace uTools
{
public enum LoopStyle
{
    Once,
    Loop,
    PingPong,
}

}
