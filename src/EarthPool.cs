/*
 * Pool of Enemy objects that adds nothing to the inherited IPooler behaviour.
 */
using UnityEngine;

public class EarthPool : IPooler<Enemy>
{
    
}
