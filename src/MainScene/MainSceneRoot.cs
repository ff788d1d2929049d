/*
 * Creates the main scene context on Awake and keeps the root alive across scene loads.
 */
using UnityEngine;
using strange.extensions.context.impl;

namespace MainScene
{
    public class MainSceneRoot : ContextView
    {
        void Awake()
        {
            DontDestroyOnLoad(this);
            context = new MainSceneContext(this);
        }
    }
}
