/*
 * Attribute that carries a display name, a follow flag and a position, which reflection readers
 * get through Name, Follow and Position.
 */
using System;
public class ShowValueAttribute : Attribute
{
    private bool follow;
    private string name;
    private int pos;
    public ShowValueAttribute(string name, bool follow, int pos)
    {
        this.name = name;
        this.follow = follow;
        this.pos = pos;
    }
    /// <summary>
    /// Constructors given no position store -1, which marks that no position was set and keeps it
    /// apart from slot zero.
    /// </summary>
    public ShowValueAttribute(string name, bool follow)
    {
        this.name = name;
        this.follow = follow;
        this.pos = -1;
    }
    /// <summary>
    /// Constructors given no follow flag store false.
    /// </summary>
    public ShowValueAttribute(string name, int pos)
    {
        this.name = name;
        this.follow = false;
        this.pos = pos;
    }
    public ShowValueAttribute(string name)
    {
        this.name = name;
        this.follow = false;
        this.pos = -1;
    }
    public bool Follow
    {
        get
        {
            return this.follow;
        }
    }
    public string Name
    {
        get
        {
            return this.name;
        }
    }
    public int Position
    {
        get
        {
            return this.pos;
        }
    }
}
