/*
 * Lets a view model ask the view to rotate a page, given the page index and angle.
 */
using Patagames.Pdf.Enums;
using System;

namespace CyneLor.Interface
{
    public interface IRotatable
    {
        event Action<int, PageRotate> RotateRequested;
    }
}
