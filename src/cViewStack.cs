using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the root "Canvas" with one child per Layer, creates views from their prefabs under a layer
/// and keeps the open views in the order they were created.
/// </summary>
public class cViewStack : Singleton<cViewStack>
{
    #region Private Fields
    private class ViewEntry
    {
        public GameObject viewObject;
        public Action onClose;
        public ViewScreenType type;
        public bool isPersistent;
    }

    private Dictionary<Layer, Transform> layers;
    private List<ViewEntry> views = new List<ViewEntry>();
    #endregion

    #region Public Methods
    /// <summary>
    /// Creates the root "Canvas" with the layer children "Bottom", "Middle" and "Top", drawn in that
    /// order. The canvas belongs to the scene, so a scene reload takes it away.
    /// </summary>
    public void Open()
    {
        GameObject canvasObject = new GameObject("Canvas");
        canvasObject.AddComponent<Canvas>();
        layers = new Dictionary<Layer, Transform>();
        foreach (Layer layer in Enum.GetValues(typeof(Layer)))
        {
            GameObject layerObject = new GameObject(layer.ToString());
            layerObject.transform.SetParent(canvasObject.transform, false);
            layers[layer] = layerObject.transform;
        }
    }

    public Transform GetLayer(Layer layer)
    {
        return layers[layer];
    }

    /// <summary>
    /// Instantiates the prefab, names the instance prefabName and puts it on top of its layer.
    /// onClose is what closes the view when PeekAllViews clears the dialogs; a persistent view is
    /// left open by it.
    /// </summary>
    public GameObject CreateView(string prefabName, GameState state, Action onClose, ViewScreenType type, Layer layer, bool isPersistent)
    {
        Transform parent = GetLayer(layer);
        GameObject viewObject = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(prefabName));
        viewObject.name = prefabName;
        viewObject.transform.SetParent(parent, false);
        viewObject.transform.SetAsLastSibling();

        ViewEntry entry = new ViewEntry();
        entry.viewObject = viewObject;
        entry.onClose = onClose;
        entry.type = type;
        entry.isPersistent = isPersistent;
        RemoveClosedViews();
        views.Add(entry);
        return viewObject;
    }

    /// <summary>
    /// Closes every open dialog, newest first, so that nothing covers what comes next (the
    /// tutorial's dialog). Full screen and persistent views stay.
    /// </summary>
    public void PeekAllViews()
    {
        RemoveClosedViews();
        for (int i = views.Count - 1; i >= 0; i--)
        {
            ViewEntry entry = views[i];
            if (entry.type != ViewScreenType.Dialog || entry.isPersistent)
            {
                continue;
            }
            views.RemoveAt(i);
            if (entry.viewObject == null)
            {
                continue;
            }
            if (entry.onClose != null)
            {
                entry.onClose();
            }
            else
            {
                UnityEngine.Object.Destroy(entry.viewObject);
            }
        }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Views close themselves by destroying their object; their entries go here.
    /// </summary>
    private void RemoveClosedViews()
    {
        views.RemoveAll(entry => entry.viewObject == null);
    }
    #endregion
}
