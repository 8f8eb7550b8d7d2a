/*
 * Lifecycle contract for a game, with a callback registered for game over.
 */
using UnityEngine;

public interface IGame 
{
    void GameInit();
    void GameStart();
    void GameRestart();  
    void GameReborn();
    void SetGameOverCallBack(System.Action callBack);
}
