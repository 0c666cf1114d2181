using UnityEngine;

// Lays its children out in square cells, _Columns to a row.
public class FUIEditorGrid : MonoBehaviour
{
    public float _CellWidth = 60;
    public int _Columns = 10;

    public void Layout()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).localPosition = new Vector3(i % _Columns * _CellWidth, -(i / _Columns) * _CellWidth, 0);
        }
    }
}
