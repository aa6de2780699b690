/*
 * An Observer panel holding serialized references to inning, score and outs labels and to two
 * objects tied to whether a save exists.
 */
using UnityEngine;

internal class GameInProgressPanel : Observer {

    [SerializeField]
    private UILabel _inningLabel;

    [SerializeField]
    private UILabel _inningsSuffix;

    [SerializeField]
    private UILabel _scoreLabel;

    [SerializeField]
    private UILabel _outsLabel;

    [SerializeField]
    private GameObject _drawWhenSaveExists;

    [SerializeField]
    private GameObject _drawWhenNoSave;

    public override void Notify()
    {
    }
}
