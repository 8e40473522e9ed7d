/*
 * Callbacks for client results, a string result with an error or a list of Results, and a contract
 * that returns an id for a GameState.
 */
using System;
using System.Collections.Generic;

namespace Domain
{
    public delegate void ClientStringCallback(GameState gs, string result, Exception e);
    public delegate void ClientResultCallback(GameState gs, IList<Result> results);

    public interface IGameCenterService
    {
        string GetId(GameState gs);
    }
}
