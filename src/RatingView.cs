/*
 * Shows a rating as a row of images, each image standing for an equal share of m_maxRating.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RatingView : MonoBehaviour
{
    [SerializeField] List<Image> m_images = new List<Image>();
    public float m_maxRating = 100f;

    void Start ()
    {

    }

    public void UpdateRating(float rating)
    {
        int length = m_images.Count;
        // With 5 images and a maximum of 100, each image is worth 20. A rating of 50 then gives
        // 2.5, which activates images 0, 1 and 2.
        float ratingRate = rating / (m_maxRating / length);

        for (int i = 0; i < length; i++)
        {
            m_images[i].gameObject.SetActive(i < ratingRate);

        }
    }
}
