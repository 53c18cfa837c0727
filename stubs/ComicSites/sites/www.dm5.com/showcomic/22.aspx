<div id="showimage"></div>
