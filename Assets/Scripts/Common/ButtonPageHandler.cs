/*
 * Turns a Prev or Next button click into a page change on the nearest PageScreenHandler, found by
 * walking up from the button's own object through its parents.
 */
using System;
using System.Timers;
using UnityEngine;
using Domain;

    public class ButtonPageHandler : BaseBehaviour {
        public ButtonPageHandler() {
        }
            
        private void OnClick() {
            var next = false;

            // "Prev" is tested first, so a name containing both words pages backward, and names
            // with neither are ignored.
            if (name != null && name.IndexOf("Prev") >= 0) { 
            }
            else if (name.IndexOf("Next") >= 0) {
                next = true;
            }
            else { 
                return;
            }

            var go = this.transform.gameObject;
            while (go != null) {
                var psh = GameObjectUtils.GetComponentNamed<PageScreenHandler>(go, string.Empty);
                if (psh != null) {
                    // Pages by NumPerPage from StartPos, e.g. StartPos 4 with NumPerPage 4 asks
                    // for 8 or 0; ShowDataPage decides how an out-of-range start is handled.
                    if (next) {
                        psh.ShowDataPage(psh.StartPos+psh.NumPerPage);
                    }
                    else { 
                        psh.ShowDataPage(psh.StartPos-psh.NumPerPage);
                    }
                    break;
                }

                // The walk stops at the root object if no ancestor has a PageScreenHandler.
                if (go.transform.parent != null) {
                    go = go.transform.parent.gameObject;
                }
                else {
                    break;
                }
            }
        }
    }
