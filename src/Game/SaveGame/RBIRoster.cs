/*
 * A saved roster made of a name, a save timestamp held as a fixed-format string, and a list of
 * teams. It is written to and read from a flat byte buffer. The buffer holds length-prefixed ASCII
 * strings, then a team count, then each team's own record.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using UnityEngine;

namespace Game.SaveGame
{
    public class RBIRoster
    {
    public RBIRoster()
    {
    }

    public RBIRoster(string name, List<RBITeam> teamList)
    {
        _name = name;
        _RBITeams = teamList;
        // Stamped with the current local time as twelve digits: month, day, two-digit year, hours,
        // minutes and seconds.
        _saveDate = DateTime.Now.ToString(_kDateStorageFormatString);
    }

    /// <summary>
    /// Copy Constructor
    /// </summary>
    /// <param name="rosterToCopy"></param>
    public RBIRoster(RBIRoster rosterToCopy)
    {
        _name = rosterToCopy._name;
        // The team list is shared by reference, so team changes made through either roster show in
        // both. Only the date is new.
        _RBITeams = rosterToCopy._RBITeams;
        _saveDate = DateTime.Now.ToString(_kDateStorageFormatString); //update the saveDate to now
    }

    /// <summary>
    /// Reads an int32 name length, the name bytes, an int32 date length, the date bytes, an int32
    /// team count, and then that many team records. ptr is left after the last record.
    /// </summary>
    public RBIRoster(byte[] data, ref int ptr)
    {
        int strLength = BitConverter.ToInt32(data, ptr);
        ptr += 4;
        byte[] bytes = new byte[strLength];
        Buffer.BlockCopy(data, ptr, bytes, 0, strLength);
        _name = ASCIIEncoding.ASCII.GetString(bytes);
        ptr += strLength;

        strLength = BitConverter.ToInt32(data, ptr);
        ptr += 4;
        bytes = new byte[strLength];
        Buffer.BlockCopy(data, ptr, bytes, 0, strLength);
        _saveDate = ASCIIEncoding.ASCII.GetString(bytes);
        ptr += strLength;

        int teamsCount = BitConverter.ToInt32(data, ptr);
        ptr += 4;

        _RBITeams = new List<RBITeam>();
        for (int i = 0; i < teamsCount; i++)
        {
            _RBITeams.Add(new RBITeam(data, ref ptr));
        }
    }

    public static int GetObjectSize()
    {
        int size = 0;
        // With the constants this is 32 × team size + 256 + 4 + 3 × 4, which is 32 × team size +
        // 272 bytes.
        size = 32 * RBITeam.GetObjectSize()     //size of list items
            + kMaxRosterNameStringSize          //size of _name string
            + 4                                 //size of _name string length
            + kNumRosterIntParams * 4;          //number of params * 4 bytes
        return size;
    }
    
    public int SerializeToBuffer(ref byte[] buffer, int ptr)
    {
        byte[] strBytes = System.Text.Encoding.ASCII.GetBytes(_name);
        byte[] dateBytes = System.Text.Encoding.ASCII.GetBytes(_saveDate);

        // The prefix is the character count, and the reader treats it as a byte count. The two
        // agree when each character encodes to one ASCII byte.
        Buffer.BlockCopy(BitConverter.GetBytes(_name.Length), 0, buffer, ptr, 4);
        ptr += 4;

        Buffer.BlockCopy(strBytes, 0, buffer, ptr, strBytes.Length);
        ptr += strBytes.Length;

        Buffer.BlockCopy(BitConverter.GetBytes(_saveDate.Length), 0, buffer, ptr, 4);
        ptr += 4;

        Buffer.BlockCopy(dateBytes, 0, buffer, ptr, dateBytes.Length);
        ptr += dateBytes.Length;

        Buffer.BlockCopy(BitConverter.GetBytes(_RBITeams.Count), 0, buffer, ptr, 4);
        ptr += 4;

        for (int i = 0; i < _RBITeams.Count; i++)
        {
            // Each team writes its own record and returns the next free offset, which is passed
            // into the following call.
            ptr = _RBITeams[i].SerializeToBuffer(ref buffer, ptr);
        }

        return ptr;
    }

    #region Public

    public string Name
    {
        get { return _name; }
        set { _name = value; }
    }
    public List<RBITeam> TeamList
    {
        get { return _RBITeams; }
        set { _RBITeams = value; }
    }
    public DateTime SaveDate
    {
        // ParseExact with the invariant culture needs the exact twelve-digit form. A roster built
        // with the parameterless constructor has no date string and throws here.
        get { return DateTime.ParseExact(_saveDate, _kDateStorageFormatString, CultureInfo.InvariantCulture); }
    }

    #endregion

    #region Local Members

    [SerializeField]
    private string _name;
    [SerializeField]
    private List<RBITeam> _RBITeams;
    [SerializeField]
    private string _saveDate; // DateTime is not serializable!!

    private const string _kDateStorageFormatString = "MMddyyHHmmss";
    private static readonly int kMaxRosterNameStringSize = 256;
    private static readonly int kNumRosterIntParams = 3;
    #endregion
};
}
