/*
 * Declares a TileObject pooler that adds no members of its own to IPooler<TileObject>.
 */
using UnityEngine;

public class BackgroundPool : IPooler<TileObject>
{

}
