/*
 * Lists two inflation modes, INCREMENT and DOUBLE, for callers to pick from.
 */
using UnityEngine;

public enum PoolInflationType
{
    INCREMENT,
    DOUBLE
}
