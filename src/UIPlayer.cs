/*
 * Plain holder for one seat's UI parts: number sprite, head texture, name label and two effect
 * animations.
 */
using UnityEngine;

public class UIPlayer
{
    public int id;
    public UISprite Num;
    public UITexture Head;
    public UILabel Name;
    public UISpriteAnimation playerEffect0;
    public UISpriteAnimation playerEffect1;

    public UIPlayer(int _id, UISprite _Num, UITexture _Head, UILabel _Name, UISpriteAnimation _effect0, UISpriteAnimation _effect1)
    {
        // A zero id or a null part leaves the field at its default, which is the same value on a
        // new object.
        if (_id != 0)
        {
            id = _id;
        }
        if (_Num != null)
        {
            Num = _Num;
        }
        if (_Head != null)
        {
            Head = _Head;
        }
        if (_Name != null)
        {
            Name = _Name;
        }
        if (_effect0 != null)
        {
            playerEffect0 = _effect0;
        }
        if (_effect1 != null)
        {
            playerEffect1 = _effect1;
        }
    }
}
