const test = require('node:test');
const assert = require('node:assert');
const { launch, open } = require('./site');

test('the example page serves every control', async () => {
  const browser = await launch();
  try {
    const page = await open(browser, 'Default.aspx');
    assert.strictEqual(await page.title(), 'DayPilot controls');
    assert.strictEqual(await page.locator('#DayPilotScheduler1').count(), 1);
    const html = await page.content();
    assert.match(html, /function DayPilotScheduler1_Init\(\)/);
    assert.match(html, /new DayPilotDynamic\.Dynamic\('DayPilotScheduler1'\)/);
    assert.match(html, /DayPilotDatePicker1\.show\(\)/);

    const mobile = await page.locator('h3 ~ div').allTextContents();
    const text = mobile.join('\n');
    assert.match(text, /09:00-11:00 Meeting/);
    assert.match(text, /12:00-13:00 Lunch/);
    assert.match(text, /22:00-00:00 Night shift/);
    assert.match(text, /00:00-02:00 Night shift/);
    assert.match(text, /---- 09:00 ----/);
    assert.strictEqual(await page.locator('a[href*="event=1&owner=Ann"]').count(), 1);
  } finally {
    await browser.close();
  }
});
