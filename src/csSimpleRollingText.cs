using UnityEngine;

public class csSimpleRollingText : MonoBehaviour
{
float tmNext = 0;
int nIndex = 0;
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
nIndex = UnityEngine.Random.Range(0, list.Length);
}

void Update()
{
tmNext -= Time.deltaTime;
if (tmNext <= 0)
    {
    tmNext = fInterval;
    nIndex++;
    // The modulo wraps the index, so nIndex can keep growing without going past the list.
    msText.UpdateText(list[nIndex % list.Length]);
    }
}
}
