/*
 * Holds level-testing debug options in one shared instance, Current, which the static constructor
 * builds, and raises property-change notices through two events.
 */
using System.ComponentModel;
using UnityEngine;

public class SROptions : INotifyPropertyChanged
{
    private static readonly SROptions _current;

    [Category("Game Testing")]
    public bool EnableLevelTesting { get; set; }

    [Category("Game Testing")]
    public int TestLevelId { get; set; }
    
    /// <summary>
    /// Clears the saved progress, so play starts again from the first level.
    /// </summary>
    [Category("Game Testing")]
    public void ResetLevel()
    {
        GameManager.Instance.ResetLevel();
    }

    public static SROptions Current => _current;

    [RuntimeInitializeOnLoadMethod]
    public static void OnStartup()
    {
    }

    public event SROptionsPropertyChanged PropertyChanged;

    /// <summary>
    /// Raises the typed event first and then the INotifyPropertyChanged one, each only if it has
    /// subscribers.
    /// </summary>
    public void OnPropertyChanged(string propertyName)
    {
        if (this.PropertyChanged != null)
        {
            this.PropertyChanged(this, propertyName);
        }

        if (this.InterfacePropertyChangedEventHandler != null)
        {
            this.InterfacePropertyChangedEventHandler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    private event PropertyChangedEventHandler InterfacePropertyChangedEventHandler;

    /// <summary>
    /// The explicit implementation sends interface subscribers to a private event, apart from the
    /// public event of the same name.
    /// </summary>
    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
    {
        add { this.InterfacePropertyChangedEventHandler += value; }
        remove { this.InterfacePropertyChangedEventHandler -= value; }
    }

    static SROptions()
    {
        _current = new SROptions();
    }
}
