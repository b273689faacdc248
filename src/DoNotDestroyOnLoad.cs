using UnityEngine;

public class DoNotDestroyOnLoad: MonoBehaviour
{
    private static DoNotDestroyOnLoad instanceRef;

    private void Awake()
    {
		if (Application.loadedLevelName == "gameplay") 
		{
			return;
		}

        if(instanceRef == null)
        {
            instanceRef = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(gameObject);

        }
    }
}
