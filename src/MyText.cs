/*
 * Keeps the gEnemy transforms ordered by distance from this object and logs the nearest four every
 * frame, while collecting text from ZALDATOButtonClick events into a string. Start copies gEnemy
 * into lstT, wraps each transform in a MySort entry with its starting distance, and sorts lstM.
 * Update refreshes each entry's distance, sorts again and logs entries 0 to 3.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class MyText : MonoBehaviour
{

    public Transform [] gEnemy;
    List<Transform> lstT = new List<Transform>();

    string text = string.Empty;

    List<MySort> lstM = new List<MySort>();

    // Use this for initialization
    void Start()
    {
        // These subscriptions are removed in OnDisable; acHandler is assigned rather than added,
        // so it replaces any earlier handler, and is cleared in OnDestroy.
        ZALDATOButtonClick.OnGalriTraClick += ZALDATOButtonClick_OnGalriTraClick;
        ZALDATOButtonClick.OnGalriTraHandler += ZALDATOButtonClick_OnGalriTraHandler1;
        ZALDATOButtonClick.acHandler = () =>
        {
            text = text + "_+_+_+_+_+_+_+_+_";
        };


        lstT.AddRange(gEnemy);

        foreach (Transform t in lstT)
        {
            MySort m = new MySort();
            m.g = t.gameObject;
            m.distance = Vector3.Distance(transform.position, t.position);
            lstM.Add(m);
        }

        // CompareTo on distance gives ascending order, so lstM[0] is the nearest; distances 5, 2
        // and 9 sort to 2, 5, 9.
        lstM.Sort((MySort m1, MySort m2)=> { return m1.distance.CompareTo(m2.distance); });
    }

    private void ZALDATOButtonClick_OnGalriTraHandler1(object sender, string e)
    {
        text = text + e.ToString();
    }

    private void ZALDATOButtonClick_OnGalriTraClick()
    {
        text = text + "------------";
    }

    // Update is called once per frame
    void Update()
    {

        for (int i = 0; i < lstT.Count; i++)
        {
            for (int j = 0; j < lstM.Count; j++)
            {
                // Entries are matched by GameObject name, so if two enemies share a name, both
                // matching entries take the distance of the later one in lstT.
                if (lstT[i].gameObject.name.Equals(lstM[j].g.name))
                {
                    lstM[j].distance = Vector3.Distance(transform.position, lstT[i].position);

                    continue;
                }
            }
        }

        lstM.Sort((MySort m1, MySort m2) => { return m1.distance.CompareTo(m2.distance); });

        // Reads indexes 0 to 3, so gEnemy needs at least four transforms or this throws each
        // frame.
        Debug.LogError(lstM[0].g.name + ": " + lstM[0].distance + " vs " + lstM[1].g.name + ": " + lstM[1].distance +
            " vs " + lstM[2].g.name + ": " + lstM[2].distance + " vs " + lstM[3].g.name + ": " + lstM[3].distance);

    }

    private void OnDisable()
    {
        ZALDATOButtonClick.OnGalriTraClick -= ZALDATOButtonClick_OnGalriTraClick;
        ZALDATOButtonClick.OnGalriTraHandler -= ZALDATOButtonClick_OnGalriTraHandler1;
    }

    private void OnDestroy()
    {
        ZALDATOButtonClick.acHandler = null;
    }

    public class MySort
    {
        public GameObject g;
        public float distance;
    }
}
