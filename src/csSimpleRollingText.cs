using UnityEngine;

public class csSimpleRollingText : MonoBehaviour
{
float t = 0;
int i = 0;
string[] list;

public float fInterval = 5.0f;
public csText.Type idRoll;
public csMsText msText;


void Start()
{
// randomly pick
list = csText.get(idRoll).Split('/');
// This starts at a random entry. Update advances before showing, so the first text shown is the
// entry after it.
i = UnityEngine.Random.Range(0, list.Length);
}

void Update()
{
t -= Time.deltaTime;
if (t <= 0)
    {
    t = fInterval;
    i++;
    // The modulo wraps the index, so i can keep growing without going past the list.
    msText.UpdateText(list[i % list.Length]);
    }
}
}
