/*
 * Startup loaders: each variant records its environment name in InitProject.Env, then loads the
 * Slugger scene from Awake.
 */
using UnityEngine;

public class SluggerBaseLoad : MonoBehaviour
{
	public SluggerBaseLoad()
	{
	}

    public virtual void Awake()
    {
        Application.LoadLevel("Slugger");
    }
}

public class SluggerDevLoad : SluggerBaseLoad
{
    public SluggerDevLoad()
    {
    }

    public override void Awake()
    {
        // Env must be set before base.Awake loads the scene, which is why it comes first.
        InitProject.Env = "Dev";
        base.Awake();
    }
}

public class SluggerTestLoad : SluggerBaseLoad
{
    public SluggerTestLoad()
    {
    }

    public override void Awake()
    {
        InitProject.Env = "Test";
        base.Awake();
    }
}

public class SluggerLiveLoad : SluggerBaseLoad
{
    public SluggerLiveLoad()
    {
    }

    public override void Awake()
    {
        InitProject.Env = "Live";
        base.Awake();
    }
}
