using System;
using System.Collections.Generic;
using System.Reflection;
using Domain;

/// <summary>
/// A UI factory that makes it a bit easier to put together generic UI mockups based on our current NGUI atlas and library of widgets.
/// </summary>

public class UIFactory
{
	public static int NumPanels = 0; 
#region Widget creation
//	------------------------------------------------------------
	
	/// <summary>
	/// Create the specified widget (based on CodeName) in the appropriate location
	/// </summary>
	
	public UnityEngine.GameObject Create (GameState gs, string widgetType, UnityEngine.GameObject parent, string name, UnityEngine.Rect rect, string txt = "", string components = "", string args = "", 
		UnityEngine.Color color = new UnityEngine.Color(), UIWidget.Pivot pivot = UIWidget.Pivot.Center, string atlasName = "", string fontName = "" )
	{
		// Builds a widget by calling the public method named "Create" + widgetType with the same
		// twelve arguments. Returns null when gs, its settings, parent or the type is missing,
		// when no panel is found, when rect is under 1 in either dimension, or when no atlas or
		// font can be found;
		if( gs == null || gs.settings == null ||
			parent == null || string.IsNullOrEmpty(widgetType) )
			return null;

		// Find the UIPanel

		UIPanel panel = parent.GetComponent<UIPanel>();
		// Looks on parent first, then in its active children; the first panel found is used;
		if( panel == null )
			panel = parent.GetComponentInChildren<UIPanel>();
		
		if( panel == null ) 
			return null;

		// If we aren't the object containing the panel, adjust
		
		if( panel.transform.gameObject != parent )
			return Create(gs, widgetType, panel.transform.gameObject, name, rect, txt, components, args, color, pivot, atlasName, fontName);
		
		// Each panel needs to be a separate depth, each with its own center location

		panel.depthPass = false; 
		
		// Widgets go on a panel with depthPass off, even a screen panel that CreateNewUI set to
		// true;
		UnityEngine.Vector3 oldPosition = panel.transform.localPosition;
		NumPanels = 0;
		panel.transform.localPosition = new UnityEngine.Vector3( oldPosition.x, oldPosition.y, oldPosition.z + .01f * NumPanels++ );
		
		// Make sure we have a widget
		
		if( rect.width < 1f || rect.height < 1f )
			return null;
		
		// Make sure we have a color
		
		if( color == new UnityEngine.Color() )
			color = UITools.CreateColorFromRGBAString( gs.settings.Find("UIColorName") );

		// Find the atlas first
		
		UIAtlas atlas = null;
		// A default Color, which equals Color.clear, has already been replaced by the UIColorName
		// setting, and an unparsable setting gives white. A named atlas that cannot be found falls
		// back to the UIAtlasName setting;
		if( !string.IsNullOrEmpty(atlasName) )
			atlas = UITools.FindAtlas( gs, atlasName );
		
		// Use the passed value if its present, otherwise use the screen default
		
		if( atlas == null )
			atlas = UITools.FindAtlas( gs, gs.settings.Find("UIAtlasName") );
		
		// Every widget type needs an atlas, even a plain label;
		if( atlas == null )
		{
			UnityEngine.Debug.Log("Failed to find atlas to create widget! ");
			return null;
		}
	
		// Find the font
		
		UIFont font = null;
		// A named font that cannot be found falls back to UIFontName;
		if( !string.IsNullOrEmpty(fontName) )
			font = UITools.FindFont( gs, fontName );
	
		// Use the passed value if its present, otherwiset he screen default
		
		if( font == null )
			font = UITools.FindFont( gs, gs.settings.Find("UIFontName") );

		float sc = UITools.SC( gs );
		// On mid-size screens (SC 1.5), UIHeaderFontName, when found, replaces any font, including
		// one named by the caller;
		if( sc >= 1.4f && sc <= 1.6f )
		{
			// Try to use the header font if its available
			
			UIFont headerFont = UITools.FindFont( gs, gs.settings.Find("UIHeaderFontName"));
			if( headerFont != null )
				font = headerFont;
		}

		// If we can't find a font, we can't place the widget amywhere! 
		
		string fontFromSettings = gs.settings.Find("UIFontName");
		if( font == null )
		{
			UnityEngine.Debug.Log("Failed to find font to create widget! " + fontName + " -- " + fontFromSettings );
			return null;
		}
		
		// Now that we know our possible components and colors, 
		// find our 'Create' function code (based on the CodeName 
		// of the widget we're trying to create)
		
		string createFuncName = "Create" + widgetType;
		// GetMethods returns only public methods, so a new widget type needs a public CreateX
		// taking exactly these twelve arguments in this order. The first method with the name is
		// used, so overloads would be ambiguous;
		MethodInfo[] methods = GetType().GetMethods();
		
		// Create a default name if we didn't give one
		
		if( string.IsNullOrEmpty(name) )
			name = widgetType;
		
		// Preserve our go for when we need it later
		
		object result = null;
		
		// Find the function we need to create the specified widget, and run it

		int depth = GetNextDepth( parent );
		// An empty name has already been replaced by the widget type. An exception from the Create
		// method, including one from a signature mismatch, is logged and gives null;
		foreach( MethodInfo method in methods )
		{
			if( method.Name == createFuncName  )
			{
				try 
				{
					// Invoke the 'Create' function for the specified widget, 
					// resulting in a completed widget of our requested type
					
					result = method.Invoke( this, 
					    	new object[] { gs, parent, name, rect, txt, components, args, color, pivot, atlas, font, depth } );
				}
				catch( Exception e )
				{
					UnityEngine.Debug.Log( "Create UIWidget exception: " + e.Message + "--\n\n--\n\n" + e.StackTrace );
				}

				break;
			}
		}

		// Active up the widget before we return it to the caller
		
		UnityEngine.GameObject go = result as UnityEngine.GameObject;
		// Labels, sprites, textures and scroll panels return the panel itself, so that is what
		// gets activated and returned for them. Buttons, checkboxes, inputs, sliders and popups
		// return their new child object;
		if( go != null )
			go.SetActive(true);
		
		return go;
	}

	/// <summary>
	/// Adds T on a new child of go, named name or T's type name, on go's layer. The xscale and
	/// yscale values carry the widget's size here;
	/// </summary>
	T AddWidget<T>(UnityEngine.GameObject go, float xscale, float yscale, string name) where T : UIWidget
	{
		// Computed before the child is added so the new widget sits above the existing ones;
		// callers often overwrite it with their own depth;
		int depth = NGUITools.CalculateNextDepth( go );
		
		// Add the widget
		
		T widget = NGUITools.AddChild<T>(go);
		widget.depth = depth;
		
		// Source default name off of base object name if we don't pass in something
		
		if( string.IsNullOrEmpty(name) )
			name = typeof(T).Name;
		
		widget.name = name;
		
		// Size and center the widget
		
		UnityEngine.Transform widgetTransform = widget.transform;
		widgetTransform.localRotation = UnityEngine.Quaternion.identity;
		widgetTransform.localScale = new UnityEngine.Vector3(xscale, yscale, 1f);
		widget.gameObject.layer = go.layer;
		
		return widget;
	}
	
	/// <summary>
	/// Same as AddWidget, but puts the widget on go itself rather than on a new child; a null go
	/// gives null;
	/// </summary>
	T SimpleAddWidget<T>(UnityEngine.GameObject go, float xscale, float yscale, string name) where T : UIWidget
	{
		if( go == null )
			return null;
		
		int depth = NGUITools.CalculateNextDepth( go );
		
		// Add the widget
		
		T widget = go.AddComponent<T>();
		widget.depth = depth;
		
		// Source default name off of base object name if we don't pass in something
		
		if( string.IsNullOrEmpty(name) )
			name = typeof(T).Name;
		
		widget.name = name;
		
		// Size and center the widget
		
		UnityEngine.Transform widgetTransform = widget.transform;
		widgetTransform.localRotation = UnityEngine.Quaternion.identity;
		widgetTransform.localScale = new UnityEngine.Vector3(xscale, yscale, 1f);
		widget.gameObject.layer = go.layer;
		
		return widget;
	}
	
	/// <summary>
	/// Add generic components from the .ui file to the specified object
	/// </summary>
	
	public void AddComponents(UnityEngine.GameObject go, string components)
	{
		// components is a space-separated list of component type names. An unknown name is logged
		// and skipped while the rest are still added;
		if( go == null || string.IsNullOrEmpty(components) )
			return;
		
		string[] words = components.Split(new char[]{' '});
		foreach( string word in words )
		{
			try 
			{
				go.AddComponent(word);
			}
			catch( Exception e) 
			{
				UnityEngine.Debug.Log("Unknown component: " + word + " -- " + e.Message);
			}
		}
	}
	
	// Given gameobject returns its depth value, clamped to the value of its next child

	public int GetNextDepth(UnityEngine.GameObject obj)
	{
		// Null gives 0; otherwise this is NGUI's next free depth for the widgets under obj;
		if( obj == null )
			return 0;
		
		return NGUITools.CalculateNextDepth(obj);
	}

	/// <summary>
	/// Args are separated by single spaces, so a double space makes an empty entry and shifts the
	/// later indexes. For example, GetArg("RedButton Sliced", 1) is "Sliced", and an index out of
	/// range gives an empty string;
	/// </summary>
	public string GetArg(string args, int index)
	{
		if( string.IsNullOrEmpty(args) )
			return string.Empty;
		
		string[] array = args.Split(new char[]{' '});
		if( index < 0 || index >= array.Length )
			return string.Empty;
		
		return array[index];
	}

	/// <summary>
	/// Create a game object as a child of the given gameobject
	/// </summary>
	public UnityEngine.GameObject AddNewGameObject(UnityEngine.GameObject goIn, UnityEngine.Rect rect, string name) 
	{
		if( goIn == null )
			return null;

		UnityEngine.GameObject go = NGUITools.AddChild(goIn);
		go.name = name;
		// The new child is placed at rect's x and y with z at 0, and is made active;
		go.transform.localPosition = new UnityEngine.Vector3(rect.x, rect.y, 0f);
		go.SetActive(true);
	 
		return go;
	}
#endregion	
//	------------------------------------------------------------
#region Widget Factory
//	------------------------------------------------------------
//	See UILayout.htm in DOCUMENTATION folder for details

	public UnityEngine.GameObject CreateLabel(GameState gs, UnityEngine.GameObject go, string name, UnityEngine.Rect rect,
		string txt, string components, string args, UnityEngine.Color color, UIWidget.Pivot pivot, UIAtlas atlas, UIFont font, int nextDepth)
	{
		// The label goes on a new child of go, but go itself is returned. A clear color is refused
		// here, though Create has already replaced a default one;
		if( gs == null || go == null || rect.width < 1f || 
			rect.height < 1f || color == UnityEngine.Color.clear || atlas == null || font == null )
			return null;

		UILabel label = AddWidget<UILabel>(go, rect.width, rect.height, name);
		label.transform.localPosition = new UnityEngine.Vector3(rect.x, rect.y, 0f);
		label.font = font;
		label.text = txt;
		label.color = color;
		label.depth = nextDepth;
		label.TextPivot = pivot;
		label.pivot = pivot;
		
		// Determine shrink factor based on args

		float shrinkHeight = 0f;
		// A missing or unparsable first arg leaves 0, which means no shrink scale;
		float.TryParse( GetArg(args, 0), out shrinkHeight );
		
		// Just set the scale (overriding shrink) if we have enough data -- otherwise 
		// set it to 1 or 0 depending on if we're trying to shrink or not
		
		label.OverrideScale = 1f; 
		label.shrinkToFit = true; 
		
		// Adjust label, setting a max width based on our rectangle and perform shrink. 
		// Note: If parts of the text get cut off, increase the maximum size of the label.
		// See the maxArea setting on Tools->Font maker. Make sure the link thats referenced
		// in settings-pres.xml  points to the actual font location
		
		label.lineWidth = (int)rect.width;
		// Always a single line. Text wider than lineWidth relies on shrinkToFit, which stays on
		// only for centered labels;
		label.multiLine = false; 
		label.supportEncoding = false; // this TRULY screws up ordinary strings.
		if( shrinkHeight > 0f && font.size > 0 )
		{
			// For example, a shrink height of 24 with a font size of 32 gives a scale of 0.75;
			float fscalar = shrinkHeight / label.font.size;
			
			// Note all the weird caveats below -- by setting the overrideScale on the label, we
			// turn off any default behavior, INCLUDING shrinking. So if we're positioned in the 
			// center, we still need shrinktofit to function properly. So we basically want shrinkToFit
			// true if we're centering, false otherwise...
			
			label.OverrideScale = fscalar; 
		}
		else
		{
		}
		
		// Don't shrink if we're putting centered text. If you find that you're worried that the label
		// isn't being centered properly, move it around until it is centered, and then it will work.
		
		if( label.pivot != UIWidget.Pivot.Center )
			label.shrinkToFit = false; 
		
		label.MakePixelPerfect();
		
		// Components go on go, the panel object, not on the label;
		AddComponents(go, components);
		
		return go;
	}

	/// <summary>
	/// Args are "spriteName fillMode". Like CreateLabel, this returns go rather than the new sprite
	/// child;
	/// </summary>
	public UnityEngine.GameObject CreateSprite(GameState gs, UnityEngine.GameObject go, string name, UnityEngine.Rect rect,
		string txt, string components, string args, UnityEngine.Color color, UIWidget.Pivot pivot, UIAtlas atlas, UIFont font, int nextDepth)
	{
		if( gs == null || go == null || rect.width < 1f || 
			rect.height < 1f || color == UnityEngine.Color.clear || atlas == null || font == null )
			return null;
		
		// Use an existing sprites's properties
		
		string spriteName 		 = GetArg(args, 0);

		// Our first guess is that we are filled, but if we're just plain old vanilla, use simple mode instead

		string fillMode			 = GetArg(args, 1);	
		// An unknown fill mode keeps Filled. With no mode given, a sprite with borders (inner
		// differs from outer) switches to Sliced below;
		UISprite.Type spriteType = UISprite.Type.Filled; 
		if( fillMode == "Filled" )
			spriteType = UISprite.Type.Filled; 
		else if( fillMode == "Sliced" )
			spriteType = UISprite.Type.Sliced; 
		else if( fillMode == "Simple" )
			spriteType = UISprite.Type.Simple; 
		else if( fillMode == "Tiled" )
			spriteType = UISprite.Type.Tiled; 
		
		// Getthe sprite from the atlas. If it has borders, use the 'Sliced' type by default, 
		// which is what is assumed by NGUI, unless we're overridden
		
		UIAtlas.Sprite sprite = atlas.GetSprite(spriteName);
		if( string.IsNullOrEmpty(fillMode) && sprite != null && sprite.inner != sprite.outer )
			spriteType = UISprite.Type.Sliced;
		
		UISprite widget = AddWidget<UISprite>(go, rect.width, rect.height, name);
		widget.transform.localPosition = new UnityEngine.Vector3(rect.x, rect.y, 0f);

		widget.atlas = atlas;
		widget.type = spriteType;
		widget.spriteName = spriteName;
		widget.depth = nextDepth;

		widget.MakePixelPerfect();
		widget.pivot = pivot;

		AddComponents(go, components);
		
		return go; 
	}

	/// <summary>
	/// No texture is assigned here; the caller sets mainTexture later, as UIDownloadTexture does;
	/// </summary>
	public UnityEngine.GameObject CreateTexture(GameState gs, UnityEngine.GameObject go, string name, UnityEngine.Rect rect,
	                                            string txt, string components, string args, UnityEngine.Color color, UIWidget.Pivot pivot, UIAtlas atlas, UIFont font, int nextDepth)
	{
		if( gs == null || go == null || rect.width < 1f || 
			rect.height < 1f || color == UnityEngine.Color.clear || atlas == null || font == null )
			return null;

		UITexture widget = AddWidget<UITexture>(go, rect.width, rect.height, name);
		widget.depth = nextDepth;
		widget.pivot = pivot;
		widget.transform.localPosition = new UnityEngine.Vector3(rect.x, rect.y, 0f);

		AddComponents(go, components);
		return go; 
	}

	/// <summary>
	/// Builds the button under a new child of the panel, named name and placed at rect; args[0]
	/// picks the background sprite;
	/// </summary>
	public UnityEngine.GameObject CreateButton(GameState gs, UnityEngine.GameObject go, string name, UnityEngine.Rect rect,
		string txt, string components, string args, UnityEngine.Color color, UIWidget.Pivot pivot, UIAtlas atlas, UIFont font, int nextDepth)
	{
		if( gs == null || gs.settings == null || go == null || rect.width < 1f || 
			rect.height < 1f || color == UnityEngine.Color.clear || atlas == null || font == null )
			return null;
		
		UIPanel panel = go.GetComponent<UIPanel>();
		if( panel == null )
			return null;
		
		go = AddNewGameObject(go, rect, name);
		// "None" skips the background sprite and greys the text; an empty value uses
		// UIDefaultButtonName, then "RedButton";
		string backgroundImage = GetArg(args,0);

		// If its not none, create our ninesliced background image, increment dept
		
		if( backgroundImage != "None" )
		{
			// Create the background and normal normal sprites. All our buttons are 9-sliced by default.
			
			if( string.IsNullOrEmpty(backgroundImage) )
				backgroundImage = gs.settings.Find("UIDefaultButtonName");
			
			if( string.IsNullOrEmpty(backgroundImage) )
				backgroundImage = "RedButton";
			
			// Always 9-sliced through the " Sliced" fill arg. The background takes nextDepth and
			// the label the next one, so the text draws over it;
			CreateSprite( gs, go, name + "BG", 
			new UnityEngine.Rect(0f, 0f, rect.width, rect.height), string.Empty, 
			string.Empty, backgroundImage + " Sliced", color, UIWidget.Pivot.Center, atlas, font, nextDepth++ );
		}
		
		// The label sits 5 units above the button center;
		CreateLabel( gs, go, name + "Label", 
		   new UnityEngine.Rect(0f, 5f, rect.width, rect.height), txt, 
		   string.Empty, string.Empty, color, UIWidget.Pivot.Center, atlas, font, nextDepth++ );
		
		// Change text color to a mellower value for better text display on controls
		
		float mellow = 0.6f;
		UnityEngine.Color textcolor = new UnityEngine.Color( mellow, mellow, mellow, 0.8f );

		// Adjust text to have a slight outline, but only if we are the default button

		if( go != null )
		{
			UILabel label = go.GetComponentInChildren<UILabel>();
			if( label != null )
			{
				label.shrinkToFit = true; 
				// 20 scaled pixels of padding; for example, a width of 200 at SC 1.5 gives 170;
				label.lineWidth =  (int)(rect.width - 20f * UITools.SC(gs) );
				
				if( backgroundImage == gs.settings.Find("UIDefaultButtonName") )
				{
					// Outline width is 2 per SC step, capped at 3: 2 at SC 1, and 3 at SC 1.5 and
					// 2;
					float newSize = 2 * UITools.SC(gs);
					if( newSize > 3f )
						newSize = 3f;
					label.effectStyle = UILabel.Effect.Outline;
					label.effectColor = new UnityEngine.Color( 0.525f, 0.031f, 0f, 1f );
					label.effectDistance = new UnityEngine.Vector2( newSize, newSize );
				}
				
				// If we're set to OFF, make our text grey as well
				
				if( backgroundImage == "None" )
					label.color = textcolor;
				
				label.MakePixelPerfect();
			}
		}
		
		// Added after the children exist, so the collider is sized around them;
		UnityEngine.BoxCollider collider = NGUITools.AddWidgetCollider(go);
		
		// If we couldn't create a box collider, abort
		
		if( collider == null )
			return null;
		
		// Now that we have the background, grab it and add a UIButton component to make our
		// sprite clickable additionally, we need to slice it (which occurs in the atlas)
		// and reduce the size by 1/2 to awlow for our border outline as well.
		
		UISprite backgroundSprite = go.GetComponentInChildren<UISprite>();
		// The first sprite under go is the background. A "None" button has none, so tweenTarget is
		// left unset;
		UIButton button = go.AddComponent<UIButton>();

		if( backgroundSprite != null && button != null )
			button.tweenTarget = backgroundSprite.gameObject;
		
		button.defaultColor = UnityEngine.Color.white;
		
		// Change an off button to be more greyed out
		
		UnityEngine.Color hoverColor = UnityEngine.Color.white;				
		UnityEngine.Color pressedColor = UnityEngine.Color.white;
		if( backgroundImage == "None" )
		{
			hoverColor = textcolor;
			pressedColor = textcolor;
		}
		
		// When present, these settings also override the grey of a "None" button;
		string hoverColorString = gs.settings.Find("UIDefaultButtonHighlightColor");
		if( !string.IsNullOrEmpty(hoverColorString) )
			hoverColor = UITools.CreateColorFromRGBAString( hoverColorString );
		
		string pressedColorString = gs.settings.Find("UIDefaultButtonPressedColor");
		if( !string.IsNullOrEmpty(pressedColorString) )
			pressedColor = UITools.CreateColorFromRGBAString( pressedColorString );
		
		button.hover = hoverColor; 
		button.pressed =  pressedColor; 
		
		// Now we need to add a ButtonOffset so when we press the button, the text moves.
		
		go.AddComponent<UIButtonOffset>();
		
		AddComponents(go, components);
		
		return go;
	}
	
	public void AddClickToButton(GameState gs, UIButtonSound snd)
	{
		if( gs == null || gs.fact == null || snd == null )
			return;
	}

	/// <summary>
	/// Uses three sprites named from args[0] (default UIImageButtonName, then "Button") plus
	/// Normal, Hover and Pressed. For example, "Play" gives PlayNormal, PlayHover and PlayPressed;
	/// </summary>
	public UnityEngine.GameObject CreateImageButton(GameState gs, UnityEngine.GameObject go, string name, UnityEngine.Rect rect,
		string txt, string components, string args, UnityEngine.Color color, UIWidget.Pivot pivot, UIAtlas atlas, UIFont font, int nextDepth)
	{
		if( gs == null || gs.settings == null || go == null || rect.width < 1f || 
			rect.height < 1f || color == UnityEngine.Color.clear || atlas == null || font == null )
			return null;

		UIPanel panel = go.GetComponent<UIPanel>();
		if( panel == null )
			return null;
		
		go = AddNewGameObject(go, rect, name);
		string imagename = GetArg(args,0);
		
		if( string.IsNullOrEmpty(imagename) )
			imagename = gs.settings.Find("UIImageButtonName");
		
		if( string.IsNullOrEmpty(imagename) )
			imagename = "Button";
		
		string button_normal = imagename + "Normal";
		string button_hover = imagename + "Hover";
		string button_pressed  = imagename + "Pressed";
		
		CreateSprite( gs, go, name + "Normal", 
		new UnityEngine.Rect(0f, 0f, rect.width, rect.height), "", 
		"", button_normal, color, UIWidget.Pivot.Center, atlas, font, nextDepth++ );
		
		// go is the new child, so the first sprite under it is the Normal one just made; without
		// it the whole call returns null;
		UISprite normalSprite = go.GetComponentInChildren<UISprite>();
		if( normalSprite == null )
			return null;

		CreateLabel( gs, go, name + "Label", 
		new UnityEngine.Rect(0f, 0f, rect.width, rect.height), txt, 
		string.Empty, string.Empty, color, UIWidget.Pivot.Center, atlas, font, nextDepth++ );

		UnityEngine.BoxCollider collider = NGUITools.AddWidgetCollider(go);

		UIImageButton button = go.AddComponent<UIImageButton>();
		button.target = normalSprite;
		button.normalSprite = button_normal;
		button.hoverSprite = button_hover;
		button.pressedSprite = button_pressed;
		
		UIButtonSound sound = go.AddComponent<UIButtonSound>();
		AddClickToButton(gs, sound);
		
		AddComponents(go, components);
		
		return go;
	}

	/// <summary>
	/// Clickable checkbox UI element
	/// </summary>	
	
	public UnityEngine.GameObject CreateCheckbox(GameState gs, UnityEngine.GameObject go, string name, UnityEngine.Rect rect,
	                                             string txt, string components, string args, 
	                                             UnityEngine.Color color, UIWidget.Pivot pivot, UIAtlas atlas, UIFont font, int nextDepth)
	{
		// Built on a new child of the panel. Args are "background checkmark" sprite names, falling
		// back to the settings and then to CheckBoxBG and CheckBoxCheck;
		if( gs == null || gs.settings == null || go == null || rect.width < 1f || 
			rect.height < 1f || color == UnityEngine.Color.clear || atlas == null || font == null )
			return null;
		
		// CheckBox is off the panel
		
		UIPanel panel = go.GetComponent<UIPanel>();
		if( panel == null )
			return null;
		
		go = AddNewGameObject(go, rect, name);
		
		// Sprite names off of which our checkbox is based, can be sent in for our arguments
		
		string background		 = GetArg(args,0);
		string checkbox 		 = GetArg(args,1);
		
		// Set defaults based on configuration
		
		if( string.IsNullOrEmpty(checkbox) )
			checkbox = gs.settings.Find("UICheckBoxCheckName");
		
		if( string.IsNullOrEmpty(background) )
			background = gs.settings.Find("UICheckBoxBackgroundName");

		if( string.IsNullOrEmpty(checkbox) )
			checkbox = "CheckBoxCheck";
		
		if( string.IsNullOrEmpty(background) )
			background = "CheckBoxBG";

		// The sprite is now scaled for the background, not the rectangle, so rescale the checkmark sprite
		// to the background for the display rect to figure out the object scale (checkbox), then proceed
		
		UIAtlas.Sprite sprite = atlas.GetSprite(background);
		// When the sprite exists, its atlas size replaces the rect size, so the caller's width and
		// height matter only when it does not. The box is made square from the height; for
		// example, a 24 by 30 sprite gives 30 by 30;
		if( sprite != null )
			rect = new UnityEngine.Rect(rect.x, rect.y, sprite.outer.width, sprite.outer.height);
		
		UISprite backgroundSprite = AddWidget<UISprite>(go, rect.height, rect.height, name);
		backgroundSprite.type = UISprite.Type.Sliced;
		
		// Size and center the widget -- its forced to a square, so adjust X and Y downstream for individual needs
		
		backgroundSprite.name = name + "Background";
		backgroundSprite.depth = nextDepth++;
		backgroundSprite.atlas = atlas;
		backgroundSprite.spriteName = background;
		backgroundSprite.MakePixelPerfect();
	
		// The checkmark is sized the same way from its own sprite, again square from the height;
		sprite = atlas.GetSprite(checkbox);
		if( sprite != null )
			rect = new UnityEngine.Rect(rect.x, rect.y, sprite.outer.width, sprite.outer.height);

		UISprite checkSprite = NGUITools.AddWidget<UISprite>(go);
		checkSprite.name = name + "Checkmark";
		checkSprite.atlas = atlas;
		checkSprite.spriteName = checkbox;
		checkSprite.type = UISprite.Type.Filled;
		checkSprite.transform.localScale = new UnityEngine.Vector3(rect.height, rect.height, 1f);
		checkSprite.MakePixelPerfect();
	
		NGUITools.AddWidgetCollider(go);
		
		// Add our UI Checkbox component. Our target sprite is the 'check'
		
		UICheckbox uicheckbox = go.AddComponent<UICheckbox>();
		uicheckbox.checkSprite = checkSprite;
		// This renames the checkbox object itself to name + "Box", replacing the name given by
		// AddNewGameObject;
		uicheckbox.name = name + "Box";
		
		// Now we need to add in some other components that give the checkbox some life.
		
		go.AddComponent<UIButton>().tweenTarget = backgroundSprite.gameObject;
		go.AddComponent<UIButtonScale>().tweenTarget = backgroundSprite.transform;
		
		UIButtonSound sound = go.AddComponent<UIButtonSound>();
		AddClickToButton(gs, sound);
		
		AddComponents(go, components);
		return go;
	}
		
	/// <summary>
	/// Same as a slider but without colliders or a thumb, so it cannot be dragged;
	/// </summary>
	public UnityEngine.GameObject CreateProgressBar(GameState gs, UnityEngine.GameObject go, string name, UnityEngine.Rect rect,
	                                             string txt, string components, string args, 
	                                             UnityEngine.Color color, UIWidget.Pivot pivot, UIAtlas atlas, UIFont font, int nextDepth)
	{
		// per: http://www.tasharen.com/forum/index.php?topic=2115.0
		
		return InnerCreateSlider( gs, go, name, rect,
		                         txt, components, args, 
		                         color, pivot, atlas, font, nextDepth, false );
	}

	/// <summary>
	/// Create a scroll bar based on our background atlas 
	/// </summary>	

	public UnityEngine.GameObject CreateSlider(GameState gs, UnityEngine.GameObject go, string name, UnityEngine.Rect rect,
	                                             string txt, string components, string args, 
	                                             UnityEngine.Color color, UIWidget.Pivot pivot, UIAtlas atlas, UIFont font, int nextDepth)
	{
		return InnerCreateSlider( gs, go, name, rect,
		                         txt, components, args, 
		                         color, pivot, atlas, font, nextDepth, true );
	}

	/// <summary>
	/// args[0] names the sprite set, falling back to UISliderName and then "Slider"; the sprites
	/// are that name plus BG, FG and Tab;
	/// </summary>
	public UnityEngine.GameObject InnerCreateSlider(GameState gs, UnityEngine.GameObject go, string name, UnityEngine.Rect rect,
		string txt, string components, string args, 
		UnityEngine.Color color, UIWidget.Pivot pivot, UIAtlas atlas, UIFont font, int nextDepth, bool slider)
	{
		if( gs == null || gs.settings == null || go == null || rect.width < 1f || 
			rect.height < 1f || color == UnityEngine.Color.clear || atlas == null || font == null )
			return null;

		// Sliders aren't on the panel, they are children of the panel
		
		UIPanel panel = go.GetComponent<UIPanel>();
		if( panel == null )
			return null;
		
		UnityEngine.GameObject goOrig = go; 
		// Taken from the panel before the child is added;
		int depth = GetNextDepth(goOrig); 
		
		go = NGUITools.AddChild(go);
		go.transform.localPosition = new UnityEngine.Vector3(rect.x, rect.y, 0f);

		// Determine which sliders to use
		
		string slidername 		 = GetArg(args, 0);
		
		if( string.IsNullOrEmpty(slidername) )
			slidername = gs.settings.Find("UISliderName");

		if( string.IsNullOrEmpty(slidername) )
			slidername 		 = "Slider";
		
		string sliderForeground	 = slidername + "FG";
		string sliderBackground  = slidername + "BG";
		string sliderTab 		 = slidername + "Tab";
	 
		UIAtlas.Sprite sprite = atlas.GetSprite(sliderBackground);
	 
		UISprite background = AddWidget<UISprite>(go, rect.width, rect.height, name);
		// The background is sliced when its sprite has borders, otherwise simple; the foreground
		// falls back to Filled instead;
		background.type = (sprite != null && sprite.inner != sprite.outer) ? UISprite.Type.Sliced : UISprite.Type.Simple;
		background.name = "Background";
		background.depth = depth;
		background.pivot = UIWidget.Pivot.Left;
		background.atlas = atlas;
		background.spriteName = sliderBackground;
		background.transform.localScale = new UnityEngine.Vector3(rect.width, rect.height, 1f);
		background.transform.localPosition = UnityEngine.Vector3.zero;
		background.MakePixelPerfect();
	
		sprite = atlas.GetSprite(sliderForeground);
		
		UISprite foreground = NGUITools.AddWidget<UISprite>(go);
		foreground.type = (sprite != null && sprite.inner != sprite.outer) ? UISprite.Type.Sliced : UISprite.Type.Filled;
		foreground.name = "Foreground";
		foreground.pivot = UIWidget.Pivot.Left;
		foreground.atlas = atlas;
		foreground.spriteName = sliderForeground;
		foreground.transform.localScale = new UnityEngine.Vector3(rect.width, rect.height, 1f);
		foreground.transform.localPosition = UnityEngine.Vector3.zero;
		foreground.MakePixelPerfect();
		
		if( slider )
			NGUITools.AddWidgetCollider(go);
		
		// Add our UI Slider component. Our target sprite is the 'Foreground'
		
		UISlider uislider = go.AddComponent<UISlider>();
		uislider.foreground = foreground.transform;
		
		// Add a thumb if we're a slider
		
		if( slider )
		{
			sprite = atlas.GetSprite(sliderTab);

			UISprite thumb = NGUITools.AddWidget<UISprite>(go);
			thumb.type = (sprite != null && sprite.inner != sprite.outer) ? UISprite.Type.Sliced : UISprite.Type.Simple;
			thumb.name = "Thumb";
			thumb.atlas = atlas;
			thumb.spriteName = sliderTab;
			// The thumb starts at the right end, matching the starting value of 1 set below. It is
			// 20 wide and 5 taller than the bar;
			thumb.transform.localPosition = new UnityEngine.Vector3(rect.width, 0f, 0f);
			thumb.transform.localScale = new UnityEngine.Vector3(20f, rect.height + 5f, 1f );
			thumb.MakePixelPerfect();
			
			NGUITools.AddWidgetCollider(thumb.gameObject);
			
			uislider.thumb = thumb.transform;
		}
		
		// By default, set our slider to the maximum.
		
		uislider.sliderValue = 1.0f;
		
		return go;
	}

	/// <summary>
	/// Create an input window -- clean but not fully tested.
	/// </summary>
	
	public UnityEngine.GameObject CreateInput(GameState gs, UnityEngine.GameObject go, string name, UnityEngine.Rect rect,
	                                             string txt, string components, string args, 
	                                             UnityEngine.Color color, UIWidget.Pivot pivot, UIAtlas atlas, UIFont font, int nextDepth)
	{
		if( gs == null || gs.settings == null || go == null || rect.width < 1f || 
			rect.height < 1f || color == UnityEngine.Color.clear || atlas == null || font == null )
			return null;
		
		// Adjust by our dropboxes sizes to make our input look the way we'd expect it to  look
		
		rect = new UnityEngine.Rect( rect.x - rect.width/2f, rect.y, rect.width, rect.height ); 

		// Inputs aren't on the panel, they are children of the panel
		
		UIPanel panel = go.GetComponent<UIPanel>();
		if( panel == null )
			return null;
		
		UnityEngine.GameObject goOrig = go; 
		int depth = GetNextDepth(goOrig); 
		
		go = NGUITools.AddChild(go);
		// rect.x was moved left by half the width above, so with left pivots the input spans the
		// given center. For example, x 0 with width 300 runs from -150 to 150;
		go.transform.localPosition = new UnityEngine.Vector3(rect.x, rect.y, 0f);
		go.name = name;

		const float labelOffset = 10;
		
		string inputname 		 = GetArg(args, 0);

		if( string.IsNullOrEmpty(inputname) )
			inputname = gs.settings.Find("UIInputName");

		if( string.IsNullOrEmpty(inputname) )
			inputname = "Input";
		
		// The child object is named name, its background name + "BG" and its label name + "Text";
		UISprite background = AddWidget<UISprite>(go, rect.width, rect.height, name+"BG");
		background.type = UISprite.Type.Sliced;
		background.depth = depth;
		background.atlas = atlas;
		background.spriteName = inputname;
		background.pivot = UIWidget.Pivot.Left;
		background.transform.localScale = new UnityEngine.Vector3(rect.width, rect.height, 1f);
		background.transform.localPosition = UnityEngine.Vector3.zero;
		background.MakePixelPerfect();
	
		UILabel label = NGUITools.AddWidget<UILabel>(go);
		label.font = font;
		label.name = name + "Text";
		label.pivot = UIWidget.Pivot.Left;
		label.color = UnityEngine.Color.grey;
		label.OverrideScale = .9f;
		label.transform.localPosition = new UnityEngine.Vector3( labelOffset, 0f, 0f);
		label.multiLine = false;
		label.supportEncoding = false;
		// The text sits 10 units in from the left with the same margin on the right; for example,
		// a width of 300 leaves 280 for text;
		label.lineWidth = UnityEngine.Mathf.RoundToInt(rect.width - labelOffset * 2f);
		label.text = txt;
		label.MakePixelPerfect();
		
		NGUITools.AddWidgetCollider(go);
		
		// Add our UI Input component. Our text target is the label
		
		UIInput input = go.AddComponent<UIInput>();
		// txt is both the initial label text and InitialText. The label is grey until the input is
		// active, then black;
		input.InitialText = txt;
		input.label = label;
		input.activeColor = UnityEngine.Color.black;
		
		AddComponents(go, components);
	
		return go;
	}

	/// <summary>
	/// Create a popup (drop down) list suitable for dropdown boxes. (Start below text)
	/// </summary>

	public UnityEngine.GameObject CreatePopupList(GameState gs, UnityEngine.GameObject go, string name, UnityEngine.Rect rect,
	                                             string txt, string components, string args, 
	                                             UnityEngine.Color color, UIWidget.Pivot pivot, UIAtlas atlas, UIFont font, int nextDepth)
	{
		return CreatePopup( gs, go, name, rect, txt, components, args, 
		                   color, pivot, atlas, font, nextDepth, true );
	}

	public UnityEngine.GameObject CreatePopupMenu(GameState gs, UnityEngine.GameObject go, string name, UnityEngine.Rect rect,
	                                             string txt, string components, string args, 
	                                             UnityEngine.Color color, UIWidget.Pivot pivot, UIAtlas atlas, UIFont font, int nextDepth)
	{
		return CreatePopup( gs, go, name, rect, txt, components, args, 
		                   color, pivot, atlas, font, nextDepth, false );
	}

	public UnityEngine.GameObject CreatePopup(GameState gs, UnityEngine.GameObject go, string name, UnityEngine.Rect rect,
	                                           string txt, string components, string args, 
	                                           UnityEngine.Color color, UIWidget.Pivot pivot, UIAtlas atlas, UIFont font, int nextDepth, bool isDropDown)
	{
		// Builds the popup on a new child of the panel. Args are "arrow background highlight"
		// sprite names, each falling back to a setting;
		if( gs == null || gs.settings == null || go == null || rect.width < 1f || 
			rect.height < 1f || atlas == null || font == null )
			return null;

		// Use black text unless we are passed a color (hard to change it after the fact)

		if( color == UnityEngine.Color.clear )
			color = UnityEngine.Color.black;

		// The text color comes from UIDropdownTextColorName; an empty setting or one with zero
		// alpha gives black;
		string popupTextColor = gs.settings.Find("UIDropdownTextColorName");
		if( string.IsNullOrEmpty(popupTextColor) )
		{
			color = UnityEngine.Color.black;
		}
		else
		{
			color = UITools.CreateColorFromRGBAString( popupTextColor );  
			if( color.a == 0f )  // Use black when the setting is not enough info to be visible
				color = UnityEngine.Color.black;
		}

		// Popups go off the panel

		UIPanel panel = go.GetComponent<UIPanel>();
		if( panel == null )
			return null;

		UnityEngine.GameObject goOrig = go; 
		int depth = GetNextDepth(goOrig); 
		
		go = NGUITools.AddChild(go);
		go.transform.localPosition = new UnityEngine.Vector3(rect.x, rect.y, 0f);
		go.name = name;

		string popupArrow 		 = GetArg(args, 0);
		string popupBackground	 = GetArg(args, 1);
		string popupHighlight	 = GetArg(args, 2);

		if( string.IsNullOrEmpty(popupArrow) )
			popupArrow = gs.settings.Find("UIDropdownArrowName");

		if( string.IsNullOrEmpty(popupBackground) )
			popupBackground = gs.settings.Find("UIDropdownBackgroundName");

		if( string.IsNullOrEmpty(popupHighlight) )
			popupHighlight = gs.settings.Find("UIDropdownHighlightName");

		UIAtlas.Sprite ps = atlas.GetSprite(popupHighlight);
		UIAtlas.Sprite pa = atlas.GetSprite(popupArrow);
		
		// A missing highlight or arrow sprite falls back to RedButton for measuring;
		if( ps == null ) 
			ps = atlas.GetSprite("RedButton");

		if( pa == null ) 
			pa = atlas.GetSprite("RedButton");

		// Padding is the sprite's left and bottom border, each at least 4. For example, borders of
		// 6 and 3 give (6, 4);
		UnityEngine.Vector2 padding = new UnityEngine.Vector2(UnityEngine.Mathf.Max(4f, ps.inner.xMin - ps.outer.xMin), UnityEngine.Mathf.Max(4f, ps.inner.yMin - ps.outer.yMin));
		UnityEngine.Vector2 arrow = new UnityEngine.Vector2(UnityEngine.Mathf.Max(4f, pa.inner.xMin - pa.outer.xMin), UnityEngine.Mathf.Max(4f, pa.inner.yMin - pa.outer.yMin));
		// The text height leaves the arrow border above and below. For example, a height of 40
		// with an arrow border of 4 gives 32;
		float bgheight = rect.height - arrow.y * 2;

		// Grab our two background sprites
		
		UISprite backgroundSprite = NGUITools.AddSprite(go, atlas, popupBackground);
		backgroundSprite.depth = depth++;
		backgroundSprite.atlas = atlas;
		backgroundSprite.pivot = UIWidget.Pivot.Left;
		backgroundSprite.transform.localScale = new UnityEngine.Vector3(rect.width, rect.height, 1f);
		backgroundSprite.transform.localPosition = UnityEngine.Vector3.zero;
		backgroundSprite.MakePixelPerfect();

		const int arrowSize = 20;
		UISprite arrowSprite = NGUITools.AddSprite(go, atlas, popupArrow);
		arrowSprite.depth = depth++;
		arrowSprite.atlas = atlas;
		arrowSprite.pivot = UIWidget.Pivot.Center; 
		arrowSprite.transform.localScale = new UnityEngine.Vector3(arrowSize, arrowSize, 1f);
		// The 20-unit square arrow is centered 10 units in from the right edge;
		arrowSprite.transform.localPosition = new UnityEngine.Vector3(rect.width - arrowSize/2, 0f, 0f);
		arrowSprite.MakePixelPerfect();

		// The 'label' is how our dropdown box shows the current value

		UILabel label = NGUITools.AddWidget<UILabel>(go);
		label.font = font;
		label.name = name + "Label";
		label.depth = depth++;
		label.text = txt;
		label.color = UnityEngine.Color.black;
		label.pivot = UIWidget.Pivot.Left;
		label.cachedTransform.localPosition = new UnityEngine.Vector3( arrow.x, 0f, 0f);
		// The text runs from the arrow border to just before the arrow. For example, a width of
		// 200 with a border of 4 gives 176;
		label.lineWidth = (int)(rect.width - arrow.x - arrowSize);
		label.shrinkToFit = true; 
		label.transform.localScale = new UnityEngine.Vector3(bgheight, bgheight, 1f);
		label.MakePixelPerfect();

		// Add a widget collider so we can click on our element
		
		NGUITools.AddWidgetCollider(go);
		
		// Add our UI Popup List component
		
		UIScrollingPopupList uiPopup = go.AddComponent<UIScrollingPopupList>();

		uiPopup.atlas = atlas;
		uiPopup.font = font;
		uiPopup.name = name + "List";
		uiPopup.textLabel = label;

		// Find the parent panel as our getPanel function fails otherwise.

		UnityEngine.GameObject parentPanelObj = go;

	    // Climbs three parents, stopping early at the root. From a child of a CreateNewUI panel,
	    // this lands on the UI camera object;
	    for(int i = 0; i < 3; i++)
		{
			if( parentPanelObj != null && parentPanelObj.transform != null && parentPanelObj.transform.parent != null && parentPanelObj.transform.parent.gameObject != null )
				parentPanelObj = parentPanelObj.transform.parent.gameObject; 
		}
		
		uiPopup.parentObject = parentPanelObj;		
		
		uiPopup.textColor = color;
		uiPopup.popupwidth = (int)rect.width;
		uiPopup.fontSize = bgheight;
		uiPopup.backgroundSprite = popupBackground;
		uiPopup.highlightSprite = popupHighlight;
		uiPopup.padding = padding;
		uiPopup.isAnimated = false;

		// In dropdown boxes, text is a child of the dropdown,
		// And selecting makes the box show the choice and make the box disable (eg, no menu list)
		
		if( isDropDown )
			uiPopup.textLabel = label;

		// Add a button that will no anything more than just signal our popup list 
		// to open up via script. Clever code!

		UIButton button = go.AddComponent<UIButton>();
		button.tweenTarget = backgroundSprite.gameObject;

		UIButtonSound sound = go.AddComponent<UIButtonSound>();
		AddClickToButton(gs, sound);
		return go;
	}

//	------------------------------------------------------------
#endregion
//	------------------------------------------------------------
#region Screen factory
//	------------------------------------------------------------

	/// <summary>
	/// Create a new screen with the given name. This uses the ScreenService to construct the UI components
	/// so they can be found by the same name again. Example: CreateNewUI("TitleScreen"); 
	/// </summary>
	
	public UnityEngine.GameObject CreateNewUI(GameState gs, string name, string layername = "UILayer")
	{
		// Returns the existing screen from the screen service when one of this name exists, so
		// repeated calls do not create duplicates;
		if( gs == null || gs.fact == null || string.IsNullOrEmpty(name) )
			return null;

		if( string.IsNullOrEmpty(layername) )
			layername = "UILayer";

		int layer = UnityEngine.LayerMask.NameToLayer(layername);
		// NameToLayer gives -1 for an unknown layer name, which makes this return null;
		if( layer < 0 || layer >= 32)
			return null;
		
		// Find the screen to see if its ALREADY been created - if it has
		// a UIROOT, its already been added. 
		
		UnityEngine.GameObject screenObj = null;
		
		IScreenService screens = gs.fact.GetInstance<IScreenService>();
		screenObj = screens.GetScreen( gs, name ) as UnityEngine.GameObject;
		if( screenObj != null )
			return screenObj;
		
		// Create a new UIRoot GameObject with Draw by Pixel
		
		screenObj = new UnityEngine.GameObject( "UIRoot" + name );
		screenObj.AddComponent<UIRoot>().scalingStyle = UIRoot.Scaling.PixelPerfect;
		screenObj.layer = layer;
		
		// Find the other UI screens and disable them possibly, or find our UI camera
		
		float depth = -1f;
		int mask = 1 << layer; 
		bool clearColor = true;
		bool addAudioListener = true; 

		List<UnityEngine.Camera> cameras = UITools.FindInScene<UnityEngine.Camera>();
		foreach( UnityEngine.Camera cam in cameras )
		{
			// The new camera ends up at least 11 above every other camera. For example, depths 0
			// and 5 give 15 + 1 = 16, and no cameras give 0;
			depth = UnityEngine.Mathf.Max(depth, cam.depth + 10);
			// Existing cameras stop rendering this layer unless their mask is exactly this layer,
			// as is the case for a camera from an earlier screen on the same layer. Layer 0 is
			// never taken away;
			if( (layer != 0) && (cam.cullingMask != mask) )
				cam.cullingMask = cam.cullingMask & ~mask;

			// Any active, enabled camera means a depth-only clear is chosen rather than the
			// skybox;
			if( cam.enabled && NGUITools.GetActive(cam.gameObject) )
				clearColor = false;

			// Only one AudioListener is added across all cameras;
			if( cam.GetComponent<UnityEngine.AudioListener>() != null )  
				addAudioListener = false;
		}
		
		// Create a new camera for this game object, add the right components
		
		UnityEngine.Camera uiCamera = NGUITools.AddChild<UnityEngine.Camera>(screenObj);
		uiCamera.depth = depth + 1;
		uiCamera.backgroundColor = UnityEngine.Color.grey;

		// Use our ui layer
		
		uiCamera.cullingMask = mask;
		uiCamera.orthographicSize = 1f;
		uiCamera.orthographic = true;
		uiCamera.nearClipPlane = -2f;
		uiCamera.farClipPlane = 2f;

		if( cameras.Count > 0 )
			uiCamera.clearFlags = clearColor ? UnityEngine.CameraClearFlags.Skybox : UnityEngine.CameraClearFlags.Depth;
		
		if( addAudioListener )
			uiCamera.gameObject.AddComponent<UnityEngine.AudioListener>();
		
		UICamera uiCam = uiCamera.gameObject.AddComponent<UICamera>();
		uiCamera.clearFlags = UnityEngine.CameraClearFlags.Depth;
		uiCam.allowMultiTouch = true;
		
		// Make all our ui elements anchored to the camera, which make them show up on the screen
		
		UIAnchor anchor = NGUITools.AddChild<UIAnchor>(uiCamera.gameObject);
		anchor.uiCamera = uiCamera;
		
		UIPanel panel = NGUITools.AddChild<UIPanel>(anchor.gameObject);
		// Create sets depthPass back to false on this panel when the first widget goes on it;
		panel.depthPass = true; // tells the panel to move forward by 0.01f on depth per child
	
		// Return value is used to add children.
		
		return screenObj;
	}

	/// <summary>
	/// Create a scrolling panel, which is a chunk of area that requires a background image and contained
	/// widgets for proper display. The panel handles scoping and clipping of children widgets.
	/// </summary>
	
	public UnityEngine.GameObject CreateScrollPanel(GameState gs, UnityEngine.GameObject go, string name, UnityEngine.Rect rect,
		string txt, string components, string args, 
		UnityEngine.Color color, UIWidget.Pivot pivot, UIAtlas atlas, UIFont font, int nextDepth)
	{
		// Args are "orientation background tile"; an orientation of "horizontal" scrolls sideways,
		// and anything else scrolls vertically;
		if( gs == null || gs.settings == null || go == null || rect.width < 1f || 
			rect.height < 1f || atlas == null || font == null )
			return null;

		// Hard code true if we don't have enough data sources...
	
		bool isVertical = true; 
		string background		 = GetArg(args,1);
		string orientation		 = GetArg(args,0); 
		if( !string.IsNullOrEmpty(orientation) && orientation.ToLower() == "horizontal" )
			isVertical = false; 
		
		string tileName			 = GetArg(args,2);
		
		// 'go' contains our panel, and we need to create our background and scroll panels
		// as peers for our Panel
		UnityEngine.GameObject goParent = go; 

		// Get our string from our configuration file if we don't have one, or we're 'default'
		
		if( string.IsNullOrEmpty(background) || background.ToLower() == "default")
		{
			// Empty or "default" uses UIScrollingBackground, and "none" means no outline sprite;
			background = gs.settings.Find("UIScrollingBackground");
		}
		else if( background.ToLower() == "none")
		{
			background = string.Empty;
		}

		// An empty tile name uses UIScrollingTile, and "None" means no tile;
		if( string.IsNullOrEmpty(tileName) && tileName != "None" )
			tileName = gs.settings.Find("UIScrollingTile");

		int depth = GetNextDepth(goParent); 

		// Our goBackground is a peer to our goParent that contains all of our scrolling elements	
		
		UnityEngine.GameObject goBackground = NGUITools.AddChild(goParent);
		// ScrollBG holds the outline, the collider and the drag handler, and stays on the original
		// panel;
		goBackground.name = "ScrollBG";

		// Create our picture frame -- should be just bigger than our window should be, by a border space.
		// The pivot is intentially left in the center at all times for our background outline.
	
		const int borderSize = 0;
		// With borderSize at 0, the outline matches rect exactly;
		UnityEngine.Rect smallerRect = new UnityEngine.Rect( rect.x, rect.y, rect.width + 2*borderSize, rect.height + 2*borderSize);
		UnityEngine.GameObject bg = null; 
		
		if( !string.IsNullOrEmpty(background) )
		{
			bg = CreateSprite(gs, goBackground, "Outline", smallerRect, string.Empty,
			                  string.Empty, background, color, UIWidget.Pivot.Center, atlas, font, ++depth ); 
		}
		
		if( bg == null && !string.IsNullOrEmpty(background) )
			return null; 

		// Create the tiled background with the checkboard in it, as a child of the panel. 
		// Make it smaller by a 10pixel border
		
		if( !string.IsNullOrEmpty(tileName) && tileName != "None" )
		{		
			// Make our background size slightly bigger than the panel it is tied to - itll show through.
			const int scrollBorderSize = 10;
			// The tile is 10 smaller in each dimension, 5 on each side;
			UnityEngine.Rect scrollbackgroundRect = new UnityEngine.Rect( rect.x, rect.y, rect.width - scrollBorderSize, rect.height - scrollBorderSize);
			UnityEngine.GameObject scrollbg = CreateSprite(gs, go, "Tiled", scrollbackgroundRect, string.Empty,
			                                 string.Empty, tileName + " Tiled", color, UIWidget.Pivot.Center, atlas, font, ++depth ); 
			if( scrollbg == null )
				return null; 
		}

		// Add a collider for the background, and enable draggin off our panel
		
		UnityEngine.BoxCollider scrollBgCol = NGUITools.AddWidgetCollider(goBackground);
		scrollBgCol.transform.parent = goBackground.transform;

		// Enable dragging from the background as if it was dragging from the scroll panel
		
		UIDragPanelContents dpv = goBackground.AddComponent<UIDragPanelContents>();
		dpv.transform.parent = goBackground.transform;

		// Now add a scrolling panel, which will wrap the entire panel
		
		depth = GetNextDepth(goParent); 
		
		// The scroll panel is a sibling of go under go's parent, so go must have a parent. Content
		// must be placed under ScrollPanel to scroll and clip;
		UnityEngine.GameObject goPanelParent = go.transform.parent.gameObject;
		UnityEngine.GameObject goPanel = NGUITools.AddChild(goPanelParent);
		goPanel.name = "ScrollPanel";
		
		float sc = UITools.SC(gs);
		UIPanel newpanel = goPanel.AddComponent<UIPanel>();
		newpanel.clipping = UIDrawCall.Clipping.HardClip;
		// The clip is 3 scaled units larger than rect and shifted right by 1. For example, SC 2
		// with (0, 0, 300, 200) clips to (2, 0, 306, 206);
		newpanel.clipRange = new UnityEngine.Vector4(rect.x + 1f * sc, rect.y, rect.width + 3f * sc, rect.height + 3f * sc);
		newpanel.clipSoftness = new UnityEngine.Vector2(2f, 2f);
		UnityEngine.Vector3 oldpos = goPanel.transform.localPosition;
		newpanel.transform.localPosition = new UnityEngine.Vector3(oldpos.x, oldpos.y, -1f); // depth pass will move us all forward by 0.01f. cool!
		newpanel.widgetsAreStatic = false;
		
		UIDraggablePanel dp = goPanel.AddComponent<UIDraggablePanel>();
		// scale picks the drag axis: y only when vertical, x only otherwise;
		if( isVertical )
			dp.scale = new UnityEngine.Vector3(0f, 1f, 0f);
		else
			dp.scale = new UnityEngine.Vector3(1f, 0f, 0f);
		
		dp.scrollWheelFactor = 0f;
		dp.restrictWithinPanel = true;
		dp.dragEffect = UIDraggablePanel.DragEffect.None;
		// Dragging is off while the content fits inside the clip;
		dp.disableDragIfFits = true;
		dp.scrollWheelFactor = 1f;
	
		// Dragging the background moves the scroll panel. The original panel, not ScrollPanel, is
		// returned;
		dpv.draggablePanel = dp;
		
		return go;
	}
#endregion
}
