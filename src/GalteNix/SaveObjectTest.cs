/*
 * Checks that an object graph survives a save and load by comparing the ToString output of the
 * saved instance and the loaded instance. Test builds the ClassSaveObjectTestA kept in _saveData.
 * SaveDone logs the save result. LoadDone reports success only when the load result is Success and
 * both strings match. The nested Version class stores a one-byte version number, writes it to and
 * reads it from a stream, and counts as compatible only with another Version holding the same
 * byte.
 */
using GameFramework;
using GameFramework.Profile;

using System;
using System.IO;

using UnityEngine;


namespace GalteNix
{
    public class SaveObjectTest
    {
        const string _gameIdentifier = "GalteNixaveObject";

        private class Version : IVersion
        {
            byte _version;

            public int Number { get { return _version; } }

            public void SetFrom( Stream stream ) 
            { 
                // ReadByte returns -1 at end of stream, and this cast turns that into 255 in the
                // default unchecked context.
                _version = (byte)stream.ReadByte();
            }
            public void Serialize( Stream stream )
            {
                stream.WriteByte( _version );
            }

            /// <summary>
            /// Any IVersion that is not this nested Version type fails the cast and yields false,
            /// even if its Number is equal.
            /// </summary>
            public bool IsCompatible( IVersion version ) 
            {
                var v = version as Version;
                return v != null && v._version == _version;
            }
        }

        IProfileCollection _profiles;
		#region Construction

        public SaveObjectTest()
        {
            _profiles = GameFramework.Profile.ProfileCollectionFactory.Create( _gameIdentifier, 1024 * 1024 );
            _profiles.OnReady += OnProfilesLoaded;
            _profiles.RetrieveProfiles( GameFramework.Device.UnityInputDevice1, true );
        }

		#endregion
		
        public void Execute()
        {
        }


        private void Test()
        {
            Debug.Log("SaveGameTests - Begin");
                _saveData = new ClassSaveObjectTestA();
                Debug.Log("SaveGameTests - Save- Begin");
        }

        ClassSaveObjectTestA _saveData;

        void LoadDone(ClassSaveObjectTestA newObj, GameFramework.SaveGame.Operation.eResult result, object userData)
        {
            Debug.Log("SaveGameTests - Load - End");
            // ToString is the only equality test, so it covers just the members that ToString
            // prints; an int[] prints its type name, so array contents make no difference here.
            if (newObj.ToString() == _saveData.ToString()
                && result == GameFramework.SaveGame.Operation.eResult.Success)
            {
                Debug.Log("SaveGameTests - Success");
            }
            else
            {
                Debug.Log("SaveGameTests - Failure");
            }

            Debug.Log("SaveGameTests - End");
        }

        void SaveDone(GameFramework.SaveGame.Operation.eResult result, object userData)
        {
            Debug.Log("SaveGameTests - Save- End");
            if (result == GameFramework.SaveGame.Operation.eResult.Success)
            {
                Debug.Log("SaveGameTests - Save - Success");
            }
            else
            {
                Debug.Log("SaveGameTests - Save - Failed");
            }
        }

        void OnProfilesLoaded()
        {
        }
    }

    /// <summary>
    /// Sample graph for the save test. Public and private fields hold different values, and the
    /// constructor gives its two ClassSaveObjectTestB members the numbers 4 and 5, so each member's
    /// part of the ToString output can be told apart.
    /// </summary>
    [Serializable]
    public class ClassSaveObjectTestA
    {
        public ClassSaveObjectTestB classB;
        ClassSaveObjectTestB _classB;

        public int i = 1;
        public float f = 1f;
        public string s = "StringTest1";
        public int[] array_i = new int[] {1, 2, 3, 4};

        int _i = -1;
        float _f = -1f;
        string _s = "StringTest2";
        int[] _array_i = new int[] { -1, -2, -3, -4 };

        public ClassSaveObjectTestA()
        {
            classB  = new ClassSaveObjectTestB(4);
            _classB = new ClassSaveObjectTestB(5);
        }

        public override string ToString()
        {
            // With the defaults this begins "11StringTest1System.Int32[]", then appends the text
            // of classB ending in 4, then the private values, then the text of _classB ending in
            // 5.
            return i.ToString() + f.ToString() + s.ToString() + array_i.ToString()
                + classB.ToString() + _i.ToString() + _f.ToString() + _s.ToString() + _array_i.ToString() + _classB.ToString();
        }
    };

    [Serializable]
    public class ClassSaveObjectTestB
    {
        int _var;

        public int i      = 2;
        public float f    = 2f;
        public string s   = "StringTest3";
        public int [] array_i = new [] { 8, 7, 6, 5 };

        int    _i   = -2;
        float  _f   = -2f;
        string _s   = "StringTest2";
        int[]  _array_i = new [] { 7, 6, 5, 4 };

        public ClassSaveObjectTestB(int var)
        { 
            _var = var;
        }

        public override string ToString()
        {
            return i.ToString() + f.ToString() + s.ToString() + array_i.ToString()
                + _i.ToString() + _f.ToString() + _s.ToString() + _array_i.ToString() + _var.ToString();            
        }

    }; 
}
