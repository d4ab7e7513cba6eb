/*
 * Pool of HitText objects that adds nothing to the inherited IPooler behaviour.
 */
using UnityEngine;

public class HitTextPool : IPooler<HitText>
{

}
