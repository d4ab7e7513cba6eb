/*
 * Has no behaviour, since both Unity callbacks are empty.
 */
using UnityEngine;

public class FxScript : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
