/*
 * Static cache of level preview textures keyed by level name and filled from each level's metadata
 * icon. An entry may be null, which records a level whose icon did not load, so later Get calls
 * answer null without loading again. RemoveFromCache and DestroyAll destroy the cached textures as
 * well as dropping their entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public static class GUIMyLevelPreviewTextures
{
    private static Dictionary< string, Texture2D > s_textures = new Dictionary< string, Texture2D >();

    /// <summary>
    /// Destroys the cached texture if there is one, then removes the key, which also clears a null
    /// entry.
    /// </summary>
    public static void RemoveFromCache( string p_levelName )
    {
        Texture2D cachedTexture = GetCached( p_levelName );

        if( cachedTexture != null )
        {
            GameObject.Destroy( cachedTexture );
        }

        if( p_levelName != null )  //also the null entry of a level that was missing
        {
            s_textures.Remove( p_levelName );
        }
    }

    public static Texture2D GetCached( string p_levelName )
    {
        if( p_levelName != null )
        {
            Texture2D tex;
            s_textures.TryGetValue( p_levelName, out tex );
            
            return tex;
        }

        return null;
    }

    /// <summary>
    /// Replaces any existing entry for the name without destroying its texture.
    /// </summary>
    public static void AddToCache( string p_levelName, Texture2D p_levelPreviewTexture )
    {
        s_textures[ p_levelName ] = p_levelPreviewTexture;
    }

	public static void Get(string p_levelName, bool p_isBuiltIn, Action<Texture2D> p_onTexLoaded)
	{
        // same as below
        GUIMyLevelPreviewTextures.Get( p_levelName, p_isBuiltIn, false, p_onTexLoaded );
	}


    /// <summary>
    /// A null or empty name gets a null callback. A cached key, even one holding null, gets its
    /// value at once. Otherwise the level's metadata is loaded and the callback gets its icon, or
    /// null.
    /// </summary>
    public static void Get( string p_levelName, bool p_isBuiltIn, bool p_isSupressNotFoundWarning, Action<Texture2D> p_onTexLoaded )
    {
        if( !string.IsNullOrEmpty( p_levelName ) )
        {
            Texture2D cachedTex;
            
            if( s_textures.TryGetValue( p_levelName, out cachedTex ) )
            {
                if( p_onTexLoaded != null )
                {
                    p_onTexLoaded( cachedTex );
                }
            }
            else
            {
                UtilityLevelSerialization.LoadLevelMetaOnly( p_levelName, p_isBuiltIn, p_isSupressNotFoundWarning, true, ( LE_SaveLoad.LevelMetaData p_metaData ) =>
                {
                    Texture2D tex = null;

                    // check if data was loaded and if so set the preview texture
                    if( p_metaData != null && p_metaData.Icon != null )
                    {
                        tex = p_metaData.Icon;

                        // Dictionary.Add throws on a duplicate key, and the same name may already
                        // have been stored by another Get or AddToCache.
                        if( !s_textures.ContainsKey( p_levelName ) )
                        {
                            s_textures.Add( p_levelName, tex );
                        }
                    }

                    // tex not loaded or null because a custom level was not found
                    // => remember the missing texture in the cache
                    if( tex == null && !p_isSupressNotFoundWarning )
                    {
                        // no tex in ram
                        if( !s_textures.ContainsKey( p_levelName ) )
                        {
                            // A miss is remembered only when warnings are not suppressed; with
                            // suppression nothing is stored, so the next Get tries loading again.
                            s_textures.Add( p_levelName, null );
                        }
                    }

                    if( p_onTexLoaded != null )
                    {
                        p_onTexLoaded( tex );
                    }

                } );
            }
        }
        else
        {
            if( p_onTexLoaded != null )
            {
                p_onTexLoaded( null );
            }
        }
    }


    /// <summary>
    /// Destroys every cached texture, including ones already handed to callers, then empties the
    /// dictionary.
    /// </summary>
    public static void DestroyAll()
    {
        foreach( Texture2D tex in s_textures.Values )
        {
            GameObject.Destroy( tex );
        }

        s_textures.Clear();
    }
}
