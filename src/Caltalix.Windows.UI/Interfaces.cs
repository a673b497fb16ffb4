using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Caltalix.Windows.UCProbe.SharedData;
using Caltalix.Windows.UI.Support;

namespace Caltalix.Windows.UI
{
    // A component that shows live values while its data screen runs
    public interface IRunnable
    {
        void StartUpdate();
        void StopUpdate();
        void UpdateData();
    }

    // A component of a data screen and the symbols it shows
    public interface IComponent
    {
        ComponentData Data { get; }
        VisualData VisualData { get; }
        bool ShowSizeMarks { get; set; }
        void RelinkSymbols();
        void AddSymbols(List<BrowserSymbol> symbols);
        void RemoveSymbols(List<BrowserSymbol> symbols);
        void CheckSymbols(bool check);
        Control Copy(bool shallowCopy);
    }

    // A component that is placed and edited on a data screen
    public interface IDesignable
    {
        bool RuntimeUpdate { get; set; }
        void SetFocus();
        void Delete(int selectedCount);
        int GetNumAcceptedSymbols();
        void AfterDrop();
        bool CanDrag(Point point);
    }

    public interface IMousable
    {
        void OnMouseDown(MouseEventHandler handler);
        void OnMouseUp(MouseEventHandler handler);
    }

    public interface IKeyboardable
    {
        void OnKeyUpHandler(KeyEventHandler handler);
    }

    // A component with a scale between a minimum and a maximum
    public interface IScale
    {
        double Minimum { get; set; }
        double Maximum { get; set; }
    }
}
