/*
 * Forward and Reverse have opposite signs, so negating one gives the other; Toggle is zero and the
 * default.
 */
using UnityEngine;

namespace uTools
{
public enum PlayDirection
{
    Reverse = -1,
    Toggle = 0,
    Forward = 1,
}

}
