/*
 * Spawns short-lived meteors near the player. Once a second it schedules a random number of
 * CreateMeteor calls with random delays. Each meteor appears at a random spot ahead of the player
 * and is destroyed after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Meteor : MonoBehaviour
{
    public GameObject clonmeteor;
    public GameObject play;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("RandMeteor");
        play = GameObject.FindGameObjectWithTag("Player");
    }
    IEnumerator RandMeteor()
    {
        while (true)
        {
            for (int i = 0; i < Random.Range(0, 4); i++)
            {
                // The int overload of Random.Range excludes its maximum, so delays run from 0.0 to
                // 1.0 in steps of 0.1.
                var t = Random.Range(0, 11) /10f;
                Invoke("CreateMeteor",t);
             
            }
            yield return new WaitForSeconds(1f);
        }
    }

    void CreateMeteor()
    {
        var obj = Instantiate(clonmeteor);
        // X falls in player x plus 2.5 plus [-4.0, 3.9], and y falls in [-2.5, 9.9].
        obj.transform.position = new Vector3(play.transform.position.x + 2.5f + Random.Range(-40, 40)/10f,Random.Range(-25,100)/10f);
        obj.transform.GetChild(0).localScale = Vector3.one * .02f;
        Destroy(obj, 1);


    }
}
