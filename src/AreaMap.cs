/*
 * Lights up the cells that the currently selected hunt cabin covers on an overlay layer. Every
 * fifth frame it hides every overlay tile, then re-enables only those inside the selected cabin's
 * rectangle.
 */
using UnityEngine;

public class AreaMap : MonoBehaviour
{
    private const int delay = 5;

    private int delayIteration = 0;

    public SimpleMapLayer areaMap;
    public TileMapLayer objectsMap;


    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The post-increment lets frames 0, 5, 10 and so on through; the other four frames of each
        // five return early.
        if ((delayIteration++%delay) != 0)
            return;

        for (var i = 0; i < areaMap.tileMap.lines; i++)
        {
            for (var j = 0; j < areaMap.tileMap.cols; j++)
            {
                areaMap.getObject(i, j).gameObject.SetActive(false);
            }
        }

        TileObject m = Manager.get().getSelect();
        if (m != null)
        {
            HuntCabinObject h = m.GetComponent<HuntCabinObject>();
            if (h != null)
            {
                // h.i and h.j are the cabin's own cell within its area, so the area starts that
                // far before m. For example, m at row 10 with h.i = 1 and lines = 3 covers rows 9
                // to 11.
                for (var i = m.i-h.i; i < m.i-h.i + h.lines; i++)
                {
                    for (var j = m.j-h.j; j < m.j-h.j + h.cols; j++)
                    {
                        // Cells for which getObject returns null are skipped.
                        if (areaMap.getObject(i, j) != null)
                            areaMap.getObject(i, j).gameObject.SetActive(true);
                    }
                }
            }
        }

    }
}
