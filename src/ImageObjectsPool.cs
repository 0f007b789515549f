using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reusable copies of one image under a parent. The template is hidden; the pool starts with
/// size copies and makes more when it runs dry.
/// </summary>
public class ImageObjectsPool
{
    private Image _template;
    private Transform _parent;
    private Stack<Image> _pool;

    public ImageObjectsPool(int size, Image template, Transform parent)
    {
        _template = template;
        _parent = parent;
        _pool = new Stack<Image>();
        _template.gameObject.SetActive(false);
        for (int i = 0; i < size; i++)
        {
            AddToPool(CreateObject());
        }
    }

    /// <summary>
    /// The returned image is still inactive; the caller places and shows it.
    /// </summary>
    public Image GetCachedObject()
    {
        if (_pool.Count > 0)
        {
            return _pool.Pop();
        }
        return CreateObject();
    }

    public void AddToPool(Image image)
    {
        image.gameObject.SetActive(false);
        _pool.Push(image);
    }

    private Image CreateObject()
    {
        Image image = Object.Instantiate(_template, _parent);
        image.gameObject.SetActive(false);
        return image;
    }
}
