/*
 * Inspector tables that give each bike category its per-lane AI car speeds in KPH and a traffic
 * gap range. The spawner reads the gap range through GetDistances to space race traffic.
 */
using UnityEngine;

public class IACarVelocities : MonoBehaviour
{
    [SerializeField]
    private int[] _bronzeLaneVelocities;

    [SerializeField]
    private int[] _silverLaneVelocities;

    [SerializeField]
    private int[] _goldLaneVelocities;

    [SerializeField]
    private int[] _initialLaneVelocities;

    [SerializeField]
    private sTrafficDistance _bronceDistance;
    [SerializeField]
    private sTrafficDistance _silverDistance;
    [SerializeField]
    private sTrafficDistance _goldDistance;

    /// <summary>
    /// The lane number indexes the chosen array directly, so each array needs an entry for every
    /// lane used (0 to 3 in the spawner). A category outside the four cases falls back to the
    /// initial speeds.
    /// </summary>
    public int GetLaneVelocitiesKPH(int ncarril, eBikeCategory cat)
    {
        int result;
        switch (cat)
        {
            case eBikeCategory.initial:
                result = _initialLaneVelocities[ncarril];
                break;
            case eBikeCategory.bronze:
                result = _bronzeLaneVelocities[ncarril];
                break;
            case eBikeCategory.silver:
                result = _silverLaneVelocities[ncarril];
                break;
            case eBikeCategory.gold:
                result = _goldLaneVelocities[ncarril];
                break;
            default:
                result = _initialLaneVelocities[ncarril];
                break;
        }

        return result;
    }

    /// <summary>
    /// Initial and bronze share the bronze gap range, and any other category also falls back to it.
    /// </summary>
    public sTrafficDistance GetDistances(eBikeCategory cat)
    {
        sTrafficDistance result = _bronceDistance;
        switch (cat)
        {
            case eBikeCategory.initial:
                result = _bronceDistance;
                break;
            case eBikeCategory.bronze:
                result = _bronceDistance;                
                break;
            case eBikeCategory.silver:
                result = _silverDistance;                
                break;
            case eBikeCategory.gold:
                result = _goldDistance;                
                break;
        }

        return result;
    }
}
