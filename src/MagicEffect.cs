using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MagicEffect : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(destroyAfterOneSecond());
    }
    /// <summary>
    /// Each effect removes itself one second after spawning, so effects from rapid inputs do not
    /// pile up.
    /// </summary>
    IEnumerator destroyAfterOneSecond()
    {
        yield return new WaitForSeconds(1);
        Destroy(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
