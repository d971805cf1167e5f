/*
 * Keeps a static stack of scene names, so a screen can return to the scene pushed most recently.
 * It goes to Home when nothing is stored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelSceneRecord
{
    
    private static Stack<string> sceneStack = new Stack<string>();
    public LevelSceneRecord()
    {
    }

    public static void BackToLastScene()
    {
        string fromScene = null;

        if (sceneStack.Count > 0)
        {
            // Popping removes the entry, so repeated calls walk back through earlier scenes.
            fromScene = sceneStack.Pop();
        }
        if (fromScene != null)
        {
            SceneManagerExt.LoadScene(fromScene);
        }
        else
        {
            Debug.Log("fromScene is null,back to Home");
            SceneManagerExt.LoadScene("Home");
        }
    }

    public static void AddToStack(string sceneName) {
        // Null or empty names are ignored.
        if (sceneName != null && sceneName.Length > 0)
        {
            sceneStack.Push(sceneName);
        }
    }
}
