// A button that is checked or not: a tap toggles it and sends the new state.
public class FUICheckbox : FUIButton
{
    public bool _Checked;

    public void SetChecked(bool isChecked, bool notify)
    {
        _Checked = isChecked;
        if (notify)
        {
            _Target.SendMessage(_Message, isChecked);
        }
    }

    protected override void OnMouseUpAsButton()
    {
        SetChecked(!_Checked, true);
    }
}
