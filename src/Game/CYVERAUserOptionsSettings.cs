/*
 * Serializable styling data for uniform text: one record describes a label's colour, font, offset,
 * two optional outlines and a shadow, and the other ties a uniform and font to three label keys.
 * The text record keeps only keys; each label property looks its key up through the
 * SimulationDataManager singleton on every read, so nothing is cached here.
 */
using UnityEngine;

namespace Game
{
	[System.Serializable]
	public class CYVERAUniformLabelInfo
	{
	    [SerializeField]
		public string key;
        [SerializeField]
		public Color color;
        [SerializeField]
		public int fontSize;
        [SerializeField]
		public FontStyle fontStyle;
        [SerializeField]
        public Vector2 offset;
        [SerializeField]
        public bool outline1;
        [SerializeField]
        public Color outlineColor1 = Color.black;
        [SerializeField]
        public float outlineTickness1;
        [SerializeField]
        public bool outline2;
        [SerializeField]
        public Color outlineColor2 = Color.black;
        [SerializeField]
        public float outlineTickness2;
        [SerializeField]
        public bool shadow;
        [SerializeField]
        public Vector2 shadowDistance;
        [SerializeField]
        public Color shadowColor = Color.black;

        public CYVERAUniformLabelInfo() { }

	    /// <summary>
	    /// Sets only colour and size; both outlines and the shadow stay off, and their colours stay
	    /// black.
	    /// </summary>
	    public CYVERAUniformLabelInfo(Color color, int fontSize)
	    {
	        this.color = color;
	        this.fontSize = fontSize;
	    }

        /// <summary>
        /// Each outline thickness counts twice, plus the shadow's x offset, and the sum is
        /// truncated to int; thicknesses count even when outline1 or outline2 is false. Example:
        /// thicknesses 1.5 and 1 with shadow x 2 give 3 + 2 + 2 = 7; with 1.25 instead of 1.5 the
        /// sum is 6.5 and yields 6.
        /// </summary>
        public int HSpacing
        {
            get
            {
                return (int)((this.outlineTickness1 * 2) + (this.outlineTickness2 * 2) + this.shadowDistance.x );
            }
        }
	}

    [System.Serializable]
    public class CYVERAUniformTextInfo
    {
        [SerializeField]
        private eUniform _id;

        [SerializeField]
        private eUniformFont _font;

        [SerializeField]
        private string _nameLabelKey;

        [SerializeField]
        private string _numberLabelKey;

        [SerializeField]
        private string _frontNumberLabelKey;

        /// <summary>
        /// Id and Font go through their private setters; the three keys are stored as given and are
        /// not looked up until a label property is read.
        /// </summary>
        public CYVERAUniformTextInfo(eUniform id, eUniformFont font, string nameKey, string backNumberName, string frontNumberName)
        {
            this.Id = id;
            this.Font = font;
            this._nameLabelKey = nameKey;
            this._numberLabelKey = backNumberName;
            this._frontNumberLabelKey = frontNumberName;
        }

        public eUniform Id
        {
            get { return _id; }
            private set { _id = value; }
        }

        public eUniformFont Font
        {
            get { return _font; }
            private set { _font = value; }
        }

        public CYVERAUniformLabelInfo NameLabel
        {
            get { return ManagerSingleton<SimulationDataManager>.Instance.GetCYVERAUniformLabelInfo(this._nameLabelKey); }
        }

        public CYVERAUniformLabelInfo BackNumberLabel
        {
            get { return ManagerSingleton<SimulationDataManager>.Instance.GetCYVERAUniformLabelInfo(this._numberLabelKey); }
        }

        public CYVERAUniformLabelInfo FrontNumberLabel
        {
            get { return ManagerSingleton<SimulationDataManager>.Instance.GetCYVERAUniformLabelInfo(this._frontNumberLabelKey); }
        }

    }
}
