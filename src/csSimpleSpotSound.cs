/*
 * Spawns short-lived sound objects from a prefab that is loaded once and cached. Both Create
 * overloads do nothing when bEffect is false, and otherwise hand the instantiation to
 * RunOnUIThread. Each instance is kept across scene loads and destroys itself in Update once its
 * audio is no longer playing.
 */
using UnityEngine;

public class csSimpleSpotSound : csMobileHelper
{
    static Object pf = null;

    public static Object GetPrefab()
    {
        if (pf == null)
        {
            pf = Resources.Load("Sound/pfSpotSound");
        }
        return pf;
    }

    public static void	Create( string	strSound )

    {
        if (!bEffect)
            return;

        csGame.theGame.RunOnUIThread( () => 
            {
                GameObject	go	= (GameObject)Instantiate( GetPrefab() );
                // The clip path is built under the Sound resources folder; for example, "hit"
                // loads "Sound/hit".
                go.audio.clip	= (AudioClip)Resources.Load("Sound/"+strSound);
            } );


    }

    public static void	Create( Vector3 position, AudioClip clip, float minRange=10 )
    {
        if (!bEffect)
            return;

        csGame.theGame.RunOnUIThread( () =>
            {
                GameObject	go	= (GameObject)Instantiate( GetPrefab(), position, Quaternion.identity );
                go.audio.minDistance = minRange;
                go.audio.clip	= clip;
            } );
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject); 
    }

    public override void Update ()
    {
        if (!audio.isPlaying)
            Destroy( gameObject );
    }
    
}
