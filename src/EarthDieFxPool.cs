/*
 * Pool of FxScript objects that adds nothing to the inherited IPooler behaviour.
 */
using UnityEngine;

public class EarthDieFxPool : IPooler<FxScript>
{

}
