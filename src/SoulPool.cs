/*
 * Pool of SoulMovement objects that adds nothing to the inherited IPooler behaviour.
 */
using UnityEngine;

public class SoulPool : IPooler<SoulMovement>
{
    
}
