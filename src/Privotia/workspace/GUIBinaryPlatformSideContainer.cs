/*
 * Binary-platform variant of the side panel. The base constructor asks it for its two position
 * buttons, and it supplies a call button built from the call label layout and a put button built
 * from the put button layout, each made by a GUIPositionButton factory.
 */
using UnityEngine;

namespace AssemblyCSharp {
    public class GUIBinaryPlatformSideContainer : GUIBinarySideContainerBase {
        public GUIBinaryPlatformSideContainer(PrivotiaApplicationBase app, GUIContainerPlatformBinary parent) 
            : base(app, AppLayoutNames.Unity_Binary_Container_Take_Position, parent) {
        }

        protected override GUIPositionButton CreateCallButton(PrivotiaApplicationBase app) {
            return GUIPositionButton.CreateBinaryCallButton(app, AppLayoutNames.Unity_Binary_Label_Call);
        }

        protected override GUIPositionButton CreatePutButton(PrivotiaApplicationBase app) {
            return GUIPositionButton.CreateBinaryPutButton(app, AppLayoutNames.Unity_Binary_Btn_Put);
        }
        
    }
}
