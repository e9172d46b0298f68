/*
 * Holds one row of a file and page list: the file's name and path, page range, rotation, position,
 * background colour and page text. Of all the properties, only IsSelected raises PropertyChanged,
 * so a bound view sees later changes to that one alone. The constructor sets every string to empty
 * and rotation to PageRotate.Normal.
 */
namespace CyneLor.Model;

using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Patagames.Pdf.Enums;

public class ListModel : INotifyPropertyChanged
{
    // プロパティ変更通知
    public event PropertyChangedEventHandler PropertyChanged;

    protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
    {
        // CallerMemberName fills in the calling property's name, for example "IsSelected"; with no
        // subscribers the call does nothing.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public string FileName { get; set; }

    public string FilePath { get; set; }

    public string StartPage { get; set; }

    public string EndPage { get; set; }

    public PageRotate RotationPage { get; set; }

    public int Index { get; set; }

    /// <summary>背景色</summary>
    public string ItemBackColor { get; set; }

    /// <summary>ページ数</summary>
    public string Page { get; set; }

    /// <summary>選択状態</summary>
    private bool _IsSelected;
    public bool IsSelected
    {
        get => _IsSelected;

        set
        {
            // Assigning the current value raises no event, so repeated selection updates cause no
            // extra notifications.
            if (_IsSelected != value)
            {
                _IsSelected = value;
                NotifyPropertyChanged();   // プロパティ変更通知
            }
        }
    }

    public ListModel()
    {
        FileName = string.Empty;
        FilePath = string.Empty;
        StartPage = string.Empty;
        EndPage = string.Empty;
        RotationPage = PageRotate.Normal;
        Index = 0;
        ItemBackColor = string.Empty;
        Page = string.Empty;
    }
}
