/*
 * Hides its object a set time after each game start. A StartGame event or Reset reactivates the
 * object, cancels any running countdown and starts a new one of lifeTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Destroyer : Behaviour, IReset
{
    Coroutine destroyCo;

    private void Awake()
    {
        GameController.StartGame += GameController_StartGame;
        data = new DestroyerData();
    }

    private void OnDestroy()
    {
        GameController.StartGame -= GameController_StartGame;
    }

    void GameController_StartGame()
    {
        StopDestroy();
        destroyCo = StartCoroutine(DoDestroy());
    }

    void GameController_EndGame()
    {
        StopDestroy();
    }

    IEnumerator DoDestroy()
    {

        var dData = data as DestroyerData;

        yield return new WaitForSeconds(dData.lifeTime);
        gameObject.SetActive(false);
    }

    void StopDestroy()
    {
        if(destroyCo != null)
        {
            StopCoroutine(destroyCo);
        }

        // Reactivating first matters because Unity cannot start a coroutine on an inactive object.
        gameObject.SetActive(true);
    }

    public void Reset()
    {
        GameController_StartGame();
    }
}
