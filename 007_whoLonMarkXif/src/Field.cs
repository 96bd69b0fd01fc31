/*
 * Holds a named integer whose writes are checked against Minimum and Maximum, raising
 * PropertyChanged so RawValue and StringValue update together.
 */
using System;
using System.ComponentModel;

namespace who.LonMark.Xif
{
  public class Field : INotifyPropertyChanged
  {
    private int _value;
    private int _minimum;
    private int _maximum;

    public virtual void Parse(string s)
    {
      RawValue = int.Parse(s);
    }

    public Version MinimumVersion { get; set; }

    public Field(string name)
    {
      Name = name;

      // Minimum stays 0, so the accepted range is 0 through int.MaxValue.
      Maximum = int.MaxValue;
    }

    public Field(string name, int minimum, int maximum)
    {
      Name = name;
      // Minimum is set first, so a positive minimum lifts the initial 0; minimum 5 makes RawValue
      // 5.
      Minimum = minimum;
      Maximum = maximum;
    }

    public string Name { get; private set; }

    public int RawValue
    {
      get { return _value; }
      set
      {
        // Zero passes even below Minimum: range 5–10 accepts 0 and 7 but rejects 3 and 11.
        if ((value < _minimum && value != 0) || value > _maximum)
          throw new ArgumentOutOfRangeException(
              string.Format("Field ({3}) value must be between {0} and {1}, but was {2}.",
              Minimum, Maximum, value, Name));
        if (_value != value)
        {
          _value = value;

          OnPropertyChanged(nameof(RawValue));
          OnPropertyChanged(nameof(StringValue));
        }
      }
    }

    public int Minimum
    {
      get { return _minimum; }
      set
      {
        _minimum = value;

        // Clamps the backing field directly, with no range check and no PropertyChanged event.
        if (_value < _minimum) this._value = _minimum;
      }
    }

    public int Maximum
    {
      get { return _maximum; }
      set
      {
        _maximum = value;

        if (_value > _maximum) _value = _maximum;
      }
    }

    public virtual string StringValue
    {
      get { return RawValue.ToString(); }
      // Parsed text goes through RawValue's range check and notifications.
      set { RawValue = int.Parse(value); }
    }

    /// <summary>
    /// Returns <see cref="RawValue"/> as a string.
    /// </summary>
    public override string ToString()
    {
      return RawValue.ToString();
    }

    #region INotifyPropertyChanged Members

    protected void OnPropertyChanged(string property)
    {
      // The local copy keeps a handler removed after the null check from being called as null.
      var handler = PropertyChanged;
      if (handler != null) handler(this, new PropertyChangedEventArgs(property));
    }
    public event PropertyChangedEventHandler PropertyChanged;

    #endregion
  }
}
